/*
 * Backs a poll content page. The constructor passes the item id to the base class and starts a
 * non-awaited load of the poll's text, media and video address through the news REST service's
 * item call. Assigning VideoUrl classifies the address into a wrapped YouTube embed URL or a
 * self-hosted one, in the same way as the podcast content page. HandleAudioFocusAsync stops the
 * audio service while the page's media element buffers or plays. No audio state events are
 * subscribed here, so Dispose has nothing of its own to release.
 */
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.General;
using WeldeLor.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Poll
{
    [Preserve(AllMembers = true)]
    public class PollContentViewModel : RemoteViewModelBase
    {
        #region Services

        /// <summary>
        /// Both services are resolved once in the constructor and used afterwards only by
        /// InitializeAsync and HandleAudioFocusAsync.
        /// </summary>
        private INewsRESTService newsRESTService;
        private IAudioService audioService;

        #endregion

        #region Properties

        private string slug;
        public string Slug
        {
            get => slug;
            set
            {
                this.RaiseAndSetIfChanged(ref slug, value);
                // Every assignment reports a screen path ending with the slug, even when the value
                // is unchanged.
                TrackingService.SetCurrentScreen<PollContentViewModel>($"{ENavigationPage.Poll}/{EPollSubPage.Content}/{value}");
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

        private string description;
        public string Description
        {
            get => description;
            set
            {
                this.RaiseAndSetIfChanged(ref description, value);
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

        private string videoUrl;
        /// <summary>
        /// Every assignment reruns ProcessVideoUrl.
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

        private string processedYouTubeVideoUrl;
        public string ProcessedYouTubeVideoUrl
        {
            get => processedYouTubeVideoUrl;
            set
            {
                this.RaiseAndSetIfChanged(ref processedYouTubeVideoUrl, value);
            }
        }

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
        /// Null until VideoUrl is first assigned, and true afterwards regardless of the URL.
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
        /// Stays null for a blank VideoUrl because neither branch of ProcessVideoUrl runs.
        /// </summary>
        public bool? IsSelfHostedVideo
        {
            get => isSelfHostedVideo;
            set
            {
                this.RaiseAndSetIfChanged(ref isSelfHostedVideo, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The nullable id goes to the base constructor, and InitializeAsync reads it back as
        /// itemIdToLoad without a HasValue check.
        /// </summary>
        public PollContentViewModel(Guid? itemId)
           : base(itemId)
        {
            // Initialize our injected services and other objects
            newsRESTService = ViewModelLocator.ResolveService<INewsRESTService>();
            audioService = ViewModelLocator.ResolveService<IAudioService>();

            // Initialize view model contents
            InitializeAsync().ConfigureAwait(false);
        }

        #endregion

        #region -- Public async methods --

        public async Task InitializeAsync()
        {
            try
            {
                // The request runs on the thread pool. Failures are reported to App Center with
                // the class name as a literal key and are not rethrown.
                await Task.WhenAll(
                    Task.Run(async () =>
                    {
                        var response = await newsRESTService.GetNewsItemAsync(
                            new Common.Models.Requests.NewsItemRequest(itemIdToLoad), cancellationTokenSource);

                        // A null response leaves every property at its default.
                        if (response != null)
                        {
                            // Initialize our view model fields
                            Name = response.Name;
                            Description = response.Description;
                            Media = response.Media;
                            // Triggers ProcessVideoUrl before Slug and ItemId are set.
                            VideoUrl = response.VideoUrl;
                            Slug = response.Slug;
                            ItemId = response.ItemId;
                        }
                    }));
            }
            catch (Exception ex)
            {
                Dictionary<string, string> dataDictionary = new Dictionary<string, string>() {
                    { "Message", "There was a problem when trying to initialize data." },
                    { "PollContentViewModel", nameof(InitializeAsync) }
                };

                Crashes.TrackError(ex, dataDictionary);
            }
        }

        /// <summary>
        /// Uses the same exact, case-sensitive prefix test as the podcast content page: the two
        /// https YouTube prefixes are wrapped in the embedder address, and any other non-blank
        /// value is used directly as a self-hosted URL.
        /// </summary>
        private void ProcessVideoUrl()
        {
            if (!string.IsNullOrWhiteSpace(VideoUrl))
            {
                if (VideoUrl.StartsWith("https://youtube.com") || VideoUrl.StartsWith("https://www.youtube.com"))
                {
                    ProcessedYouTubeVideoUrl = $"https://www.embed-host.example/youtubeembedder.php?secret=<EMBEDDER_SECRET>&url={VideoUrl}";

                    IsSelfHostedVideo = false;
                }
                else if (!string.IsNullOrWhiteSpace(VideoUrl))
                {
                    ProcessedSelfHostedVideoUrl = VideoUrl;

                    IsSelfHostedVideo = true;
                }
            }

            IsVideoProcessed = true;
        }

        #endregion

        #region -- Public methods --

        /// <summary>
        /// Stopping audio on Buffering or Playing keeps the audio service from playing over the
        /// page's media element; other states do nothing.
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
        /// Only the base cleanup runs, since this class holds no event subscriptions.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion
    }
}
