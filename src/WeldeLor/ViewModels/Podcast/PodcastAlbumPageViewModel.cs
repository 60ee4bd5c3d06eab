/*
 * Backs a podcast album page. The constructor receives a category id and starts InitializeAsync
 * without awaiting it. That method loads the category's details and its audio items in parallel
 * through the podcast REST service, so the bound properties fill in later from background threads.
 * The page keeps each item's IsPlaying flag, and its own IsPlaying, in step with the audio service
 * by handling StateChanged. The handler is subscribed in the constructor and removed in both
 * Dispose and the finalizer. Play and share actions are exposed as async commands.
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
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.ViewModels.Podcast;
using Common.Models.Requests;
using Xamarin.CommunityToolkit.ObjectModel;
using MediaManager.Player;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using Common.Interfaces.Models;
using Common.Interfaces.ViewModels.Podcast;
using Common.ViewModels.General;

namespace WeldeLor.ViewModels.Podcast
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being stripped by the Xamarin linker,
    /// because bindings reach these properties only by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PodcastAlbumPageViewModel : PodcastViewModelBase, IPodcastCategoryModel
    {
        #region Services

        private readonly IAuthorizationService authorizationService;
        private readonly IPodcastRESTService podcastRESTService;
        private readonly IShareService shareService;

        #endregion

        #region ViewModels

        private FavoriteHandlingViewModel favorite;
        /// <summary>
        /// Created lazily on first read, keyed to the Podcasts content type and ItemIdToLoad.
        /// Dispose reads this property, so an instance is created at that point if the view never
        /// touched it.
        /// </summary>
        public FavoriteHandlingViewModel Favorite
        {
            get
            {
                return favorite ?? (favorite =
                    new FavoriteHandlingViewModel(EContentType.Podcasts, ItemIdToLoad));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each invocation receives the tapped audio item and goes through PlayAndShowItem, which
        /// plays the item first and then selects it.
        /// </summary>
        public IAsyncCommand<PodcastItemAudioViewModel> PlayAndShowItemCommand { get; set; }
        public IAsyncCommand ShareCommand { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Set once from the constructor's non-nullable Guid, so it always has a value. It is the
        /// id sent in both requests, whereas ItemId is whatever the server returns.
        /// </summary>
        public Guid? ItemIdToLoad { get; }

        private Guid itemId;
        /// <summary>
        /// Overwritten with the server's ItemId once the category response arrives; until then it
        /// holds Guid.Empty.
        /// </summary>
        public Guid ItemId
        {
            get => itemId;
            set
            {
                this.RaiseAndSetIfChanged(ref itemId, value);
            }
        }

        private ObservableCollection<PodcastItemAudioViewModel> audioItems;
        public ObservableCollection<PodcastItemAudioViewModel> AudioItems
        {
            get => audioItems;
            set
            {
                this.RaiseAndSetIfChanged(ref audioItems, value);
            }
        }

        private string slug;
        public string Slug
        {
            get => slug;
            set
            {
                this.RaiseAndSetIfChanged(ref slug, value);
                // Runs on every assignment, even when RaiseAndSetIfChanged finds the value
                // unchanged. The screen path leaves out the slug, so every album reports the same
                // screen name.
                TrackingService.SetCurrentScreen<PodcastAlbumPageViewModel>($"{ENavigationPage.Podcasts}/{EPodcastSubPage.Album}");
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

        private bool isPlaying;
        /// <summary>
        /// Page-level flag recomputed in OnStateChanged as true when any item in AudioItems is
        /// playing.
        /// </summary>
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
        /// The services must be resolved before InitializeAsync starts, because its background
        /// tasks call podcastRESTService straight away.
        /// </summary>
        public PodcastAlbumPageViewModel(Guid itemId)
        {
            ItemIdToLoad = itemId;

            // Initialize our injected services and other objects
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
            shareService = ViewModelLocator.ResolveService<IShareService>();
            podcastRESTService = ViewModelLocator.ResolveService<IPodcastRESTService>();

            // Initialize commands
            PlayAndShowItemCommand = new AsyncCommand<PodcastItemAudioViewModel>(PlayAndShowItem);
            ShareCommand = new AsyncCommand(ShareAsync);

            // Subscribed before loading begins; until AudioItems is assigned, the handler's null
            // checks make state changes a no-op for the list.
            audioService.StateChanged += OnStateChanged;

            // Initialize view model contents
            InitializeAsync().ConfigureAwait(false);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizer path: it unsubscribes the handler and then runs the same Dispose used for
        /// explicit cleanup.
        /// </summary>
        ~PodcastAlbumPageViewModel()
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
        /// Both loads run on the thread pool, and Task.WhenAll waits until both have finished even
        /// if one fails. The first fault is then rethrown here and reported to App Center with a
        /// message and the class and method name. Nothing is rethrown to the caller, so any
        /// property that failed to load keeps its default.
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
                            #region Load category info

                            // A null response leaves every detail property at its current value.
                            var response = await podcastRESTService.GetPodcastCategoryAsync(
                                new PodcastCategoryRequest(ItemIdToLoad.Value), cancellationTokenSource);

                            if(response != null)
                            {
                                // Initialize our view model fields
                                Name = response.Name;
                                Media = response.Media;
                                Artist = response.Artist;
                                Date = response.Date;
                                Description = response.Description;
                                // Slug is assigned after the other details, and its setter fires
                                // the screen-tracking call.
                                Slug = response.Slug;
                                ItemId = response.ItemId;
                            }

                            #endregion
                        }
                    }),
                    Task.Run(async () =>
                    {
                        if(ItemIdToLoad.HasValue)
                        {
                            #region Load available audio items

                            var response = await podcastRESTService.GetPodcastItemsByCategoryAsync(
                                new PodcastItemsByCategoryRequest(ItemIdToLoad.Value, null, 0, int.MaxValue),
                                cancellationTokenSource);

                            // With a null response AudioItems stays null, and OnStateChanged and
                            // IsPlaying treat that as an empty list.
                            if (response != null)
                            {
                                // Initialize our view model fields
                                await podcastService.GetPodcastStatesAsync(response.Select(r => r.ItemId).ToList());
                                // The whole collection is replaced, which raises one
                                // property-changed notification rather than one per item.
                                AudioItems = new ObservableCollection<PodcastItemAudioViewModel>(response);
                            }

                            #endregion
                        }
                    }));
            }
            catch(Exception ex)
            {
                Dictionary<string, string> dataDictionary = new Dictionary<string, string>()
                {
                    { "Message", $"There was a problem when trying to initialize data." },
                    { nameof(PodcastAlbumPageViewModel), nameof(InitializeAsync) }
                };

                Crashes.TrackError(ex, dataDictionary);
            }
        }

        /// <summary>
        /// PlayAsync is called even with a null item; ItemSelected runs only for a non-null one.
        /// </summary>
        private async Task PlayAndShowItem(PodcastItemAudioViewModel podcastItem)
        {
            await PlayAsync(podcastItem);

            if (podcastItem != null)
                ItemSelected(podcastItem);
        }

        /// <summary>
        /// If Name is still null, for example before loading finishes or after a null response, the
        /// share title falls back to a fixed album label.
        /// </summary>
        private Task ShareAsync()
        {
            return shareService.ShareContentAsync(
                ENavigationPage.Podcasts, EPodcastSubPage.Album, Slug, Name ?? "Podcast Album");
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposes Favorite first, then unsubscribes the state handler, then lets the base class
        /// clean up.
        /// </summary>
        public override void Dispose()
        {
            Favorite.Dispose();

            if (audioService != null)
            {
                audioService.StateChanged -= OnStateChanged;
            }

            base.Dispose();
        }

        #endregion

        #region Audioservice event handlers

        /// <summary>
        /// A Paused or Stopped state clears every item. Any other state marks only the item whose
        /// ItemId equals audioService.MediaId. Example: in state Playing with MediaId equal to B
        /// and items A, B and C, only B becomes true and the page's IsPlaying becomes true. In
        /// state Paused all three and the page become false.
        /// </summary>
        private Task OnStateChanged(MediaPlayerState mediaPlayerState)
        {
            AudioItems?.ForEach(audioItem =>
            {
                if (mediaPlayerState == MediaPlayerState.Paused || mediaPlayerState == MediaPlayerState.Stopped)
                    audioItem.IsPlaying = false;
                else
                    audioItem.IsPlaying = audioService.MediaId == audioItem.ItemId ? true : false;
            });

            // A null AudioItems yields false.
            IsPlaying = AudioItems?.Any(p => p.IsPlaying) ?? false ? true : false;

            return Task.CompletedTask;
        }

        #endregion
    }
}
