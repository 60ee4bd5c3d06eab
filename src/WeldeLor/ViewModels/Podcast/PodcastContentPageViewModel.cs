/*
 * Backs the content page for one podcast item. The constructor starts a non-awaited load of the
 * item's details through the podcast REST service. Assigning VideoUrl sorts the address into
 * either a wrapped YouTube embed URL or a self-hosted URL, and sets flags the view can bind to.
 * The page tracks whether its own item is the one the audio service is playing. When the page's
 * media element starts buffering or playing, it stops the audio service so the two don't play at
 * once.
 */
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Services;
using WeldeLor.ViewModels.General;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Common.Enumerators.User;
using Common.Interfaces.Models;
using Common.ViewModels.Podcast;
using Common.Models.Requests;
using MediaManager.Player;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using Common.Interfaces.ViewModels.Podcast;
using Common.ViewModels.General;

namespace WeldeLor.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public class PodcastContentPageViewModel : PodcastViewModelBase, IPodcastItemAudioViewModel
    {
        #region Services

        private readonly IPodcastRESTService podcastRESTService;
        private readonly IShareService shareService;

        #endregion

        #region ViewModels

        private FavoriteHandlingViewModel favorite;
        /// <summary>
        /// Lazily created for the PodcastItems content type and ItemIdToLoad; Dispose reads it, so
        /// an instance exists after Dispose either way.
        /// </summary>
        public FavoriteHandlingViewModel Favorite
        {
            get
            {
                return favorite ?? (favorite =
                    new FavoriteHandlingViewModel(EContentType.PodcastItems, ItemIdToLoad));
            }
        }

        #endregion

        #region Commands

        public IAsyncCommand ShareCommand { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Always set from the constructor's non-nullable Guid; it is the id used for the request,
        /// while ItemId comes back from the server.
        /// </summary>
        public Guid? ItemIdToLoad { get; }

        private Guid itemId;
        public Guid ItemId
        {
            get => itemId;
            set
            {
                this.RaiseAndSetIfChanged(ref itemId, value);
            }
        }

        private string slug;
        public string Slug
        {
            get => slug;
            set
            {
                this.RaiseAndSetIfChanged(ref slug, value);
                // Unlike the album page, the reported screen path ends with the slug, so each item
                // is tracked separately. The call runs on every assignment.
                TrackingService.SetCurrentScreen<PodcastContentPageViewModel>($"{ENavigationPage.Podcasts}/{EPodcastSubPage.Content}/{value}");
            }
        }

        private string media;
        public string Media
        {
            get => media;
            set
            {
                this.RaiseAndSetIfChanged(ref media, value);
            }
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                this.RaiseAndSetIfChanged(ref name, value);
            }
        }

        private string artist;
        public string Artist
        {
            get => artist;
            set
            {
                this.RaiseAndSetIfChanged(ref artist, value);
            }
        }

        private DateTimeOffset? date;
        public DateTimeOffset? Date
        {
            get => date;
            set
            {
                this.RaiseAndSetIfChanged(ref date, value);
            }
        }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                this.RaiseAndSetIfChanged(ref description, value);
            }
        }

        private string audio;
        public string Audio
        {
            get => audio;
            set
            {
                this.RaiseAndSetIfChanged(ref audio, value);
            }
        }

        private string size;
        public string Size
        {
            get => size;
            set
            {
                this.RaiseAndSetIfChanged(ref size, value);
            }
        }

        private TimeSpan? length;
        public TimeSpan? Length
        {
            get => length;
            set
            {
                this.RaiseAndSetIfChanged(ref length, value);
            }
        }

        private string videoUrl;
        /// <summary>
        /// Every assignment reruns ProcessVideoUrl, so the processed URLs and flags follow the
        /// latest value.
        /// </summary>
        public string VideoUrl
        {
            get => videoUrl;
            set
            {
                this.RaiseAndSetIfChanged(ref videoUrl, value);
                ProcessVideoUrl();
            }
        }

        /// <summary>
        /// Filled only for addresses starting with one of the two YouTube prefixes, and not cleared
        /// when a later value takes the self-hosted branch.
        /// </summary>
        private string processedYouTubeVideoUrl;
        public string ProcessedYouTubeVideoUrl
        {
            get => processedYouTubeVideoUrl;
            set
            {
                this.RaiseAndSetIfChanged(ref processedYouTubeVideoUrl, value);
            }
        }

        /// <summary>
        /// Filled with the raw address for any other non-blank VideoUrl, and not cleared when a
        /// later value is a YouTube address.
        /// </summary>
        private string processedSelfHostedVideoUrl;
        public string ProcessedSelfHostedVideoUrl
        {
            get => processedSelfHostedVideoUrl;
            set
            {
                this.RaiseAndSetIfChanged(ref processedSelfHostedVideoUrl, value);
            }
        }

        private bool? isVideoProcessed;
        /// <summary>
        /// Null until VideoUrl is first assigned; afterwards it is true, even when the URL was
        /// blank.
        /// </summary>
        public bool? IsVideoProcessed
        {
            get => isVideoProcessed;
            set
            {
                this.RaiseAndSetIfChanged(ref isVideoProcessed, value);
            }
        }

        private bool? isSelfHostedVideo;
        /// <summary>
        /// True for self-hosted and false for YouTube. It stays null when VideoUrl is blank,
        /// because neither branch runs.
        /// </summary>
        public bool? IsSelfHostedVideo
        {
            get => isSelfHostedVideo;
            set
            {
                this.RaiseAndSetIfChanged(ref isSelfHostedVideo, value);
            }
        }

        private double downloadingProgress;
        public double DownloadingProgress
        {
            get => downloadingProgress;
            set
            {
                this.RaiseAndSetIfChanged(ref downloadingProgress, value);
            }
        }

        private bool isDownloading;
        public bool IsDownloading
        {
            get => isDownloading;
            set
            {
                this.RaiseAndSetIfChanged(ref isDownloading, value);
            }
        }

        private bool isPlaying;
        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                this.RaiseAndSetIfChanged(ref isPlaying, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The services are resolved before subscribing and loading, because both OnStateChanged
        /// and InitializeAsync use them.
        /// </summary>
        public PodcastContentPageViewModel(Guid itemId)
        {
            ItemIdToLoad = itemId;

            // Initialize our injected services and other objects
            shareService = ViewModelLocator.ResolveService<IShareService>();
            podcastRESTService = ViewModelLocator.ResolveService<IPodcastRESTService>();

            audioService.StateChanged += OnStateChanged;

            // Initialize commands
            ShareCommand = new AsyncCommand(Share);

            // Initialize view model contents
            InitializeAsync().ConfigureAwait(false);
        }

        #endregion

        #region Destructors

        ~PodcastContentPageViewModel()
        {
            if (audioService != null)
            {
                audioService.StateChanged -= OnStateChanged;
            }

            Dispose();
        }

        #endregion

        #region -- Public async methods --

        /// <summary>
        /// The single task is still wrapped in WhenAll and Task.Run, so the REST call and the
        /// property assignments happen off the calling thread. Any exception is reported to App
        /// Center and not rethrown.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                await Task.WhenAll(
                    Task.Run(async () =>
                    {
                        if (ItemIdToLoad.HasValue)
                        {
                            var response = await podcastRESTService.GetPodcastItemAsync(
                                new PodcastItemRequest { Id = ItemIdToLoad.Value }, cancellationTokenSource);

                            // Initialize our view model fields
                            Media = response.Media;
                            Name = response.Name;
                            Artist = response.Artist;
                            Date = response.Date;
                            Description = response.Description;
                            Audio = response.Audio;
                            Size = response.Size;
                            Length = response.Length;
                            // Setting VideoUrl here triggers ProcessVideoUrl, so the video flags
                            // are ready before Slug and ItemId are assigned.
                            VideoUrl = response.VideoUrl;
                            Slug = response.Slug;
                            // Assigned last, so until this line runs OnStateChanged compares
                            // MediaId with Guid.Empty.
                            ItemId = response.ItemId;
                        }
                    }));
            }
            catch (Exception ex)
            {
                Dictionary<string, string> dataDictionary = new Dictionary<string, string>()
                {
                    { "Message", $"There was a problem when trying to initialize data." },
                    { nameof(PodcastContentPageViewModel), nameof(InitializeAsync) }
                };

                Crashes.TrackError(ex, dataDictionary);
            }
        }

        private void Download(PodcastContentPageViewModel podcast)
        {
        }

        /// <summary>
        /// A Paused or Stopped state clears the flag. Any other state sets it only when the audio
        /// service's MediaId equals this page's ItemId.
        /// </summary>
        private Task OnStateChanged(MediaPlayerState mediaPlayerState)
        {
            if (mediaPlayerState == MediaPlayerState.Paused || mediaPlayerState == MediaPlayerState.Stopped)
                IsPlaying = false;
            else
                IsPlaying = audioService.MediaId == ItemId ? true : false;

            return Task.CompletedTask;
        }

        private Task Share()
        {
            // Falls back to a generic title when Name has not been loaded.
            return shareService.ShareContentAsync(ENavigationPage.Podcasts, EPodcastSubPage.Content, Slug, Name ?? "Podcast");
        }

        /// <summary>
        /// The match is a case-sensitive prefix test, so only addresses starting exactly with one
        /// of the two https YouTube hosts take the embed branch. Example: an address starting with
        /// the www host is wrapped and IsSelfHostedVideo becomes false. An http address, a short
        /// youtu.be link or any other non-blank value goes to the self-hosted branch unchanged.
        /// </summary>
        private void ProcessVideoUrl()
        {
            if (!string.IsNullOrWhiteSpace(VideoUrl))
            {
                if (VideoUrl.StartsWith("https://youtube.com") || VideoUrl.StartsWith("https://www.youtube.com"))
                {
                    // The original address is appended as-is as the url query value of the
                    // embedder address.
                    ProcessedYouTubeVideoUrl = $"https://www.embed-host.example/youtubeembedder.php?secret=<EMBEDDER_SECRET>&url={VideoUrl}";

                    IsSelfHostedVideo = false;
                }
                else if (!string.IsNullOrWhiteSpace(VideoUrl))
                {
                    ProcessedSelfHostedVideoUrl = VideoUrl;

                    IsSelfHostedVideo = true;
                }
            }

            // Set whatever the outcome, so the view can tell that processing has run even for a
            // blank URL.
            IsVideoProcessed = true;
        }

        #endregion

        #region -- Public methods --

        /// <summary>
        /// Only Buffering and Playing stop the audio service; every other media element state is
        /// ignored.
        /// </summary>
        public async Task HandleAudioFocusAsync(MediaElementState mediaElementState)
        {
            switch (mediaElementState)
            {
                case MediaElementState.Buffering:
                case MediaElementState.Playing:
                    await audioService.StopAsync();
                    break;
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Unsubscribes first so no state change reaches the page while Favorite and the base class
        /// are torn down.
        /// </summary>
        public override void Dispose()
        {
            if (audioService != null)
            {
                audioService.StateChanged -= OnStateChanged;
            }

            Favorite.Dispose();

            base.Dispose();
        }

        #endregion
    }
}
