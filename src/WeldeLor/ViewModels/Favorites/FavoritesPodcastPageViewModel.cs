/*
 * Builds the favorites podcast page from three lists: "continue listening" items, favorite albums
 * and favorite episodes. The constructor resolves the services, subscribes to audio state changes
 * and to the "FavoritesChanged" message, and starts a TaskLoaderNotifier whose result holds the
 * three collections. Lazy-load commands append further pages to those collections, using each
 * collection's current count as the offset. Remove commands call a service first and then drop the
 * entry from the local list, and an emptied list triggers a full reload. The IsPlaying flags on
 * continue-listening items are kept in step with the audio service at initial load, at lazy load
 * and on each state change.
 */
using Common.Helpers;
using Common.Models.General;
using Common.Models.Requests;
using Common.ViewModels.Podcast;
using WeldeLor.Constants;
using WeldeLor.Converters;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using WeldeLor.Services;
using WeldeLor.ViewModels.Podcast;
using Sharpnado.TaskLoaderView;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MediaManager.Player;
using Common.Enumerators.User;
using Common.Constants;

namespace WeldeLor.ViewModels.Favorites
{
    /// <summary>
    /// Uses audioService, podcastService and cancellationTokenSource, which are inherited from
    /// PodcastViewModelBase. It also relies on Loader.Result being null until a load completes, so
    /// every collection access is guarded.
    /// </summary>
    public class FavoritesPodcastPageViewModel : PodcastViewModelBase
    {
        #region Private variables
        private readonly IFavoritesRESTService favoritesRESTService;
        private readonly ISettingsService settingsService;
        private readonly IFavoritesService favoritesService;

        private IAsyncCommand<object> loadMoreContinueListeningItemsCommand;
        private IAsyncCommand<object> loadMoreFavoriteAlbumsCommand;
        private IAsyncCommand<object> loadMoreFavoriteItemsCommand;
        private Command<PodcastCategoryViewModel> podcastAlbumSelectedCommand;
        private IAsyncCommand<PodcastItemAudioViewModel> playAndShowItemCommand;
        private IAsyncCommand<PodcastItemAudioViewModel> deleteContinueListeningItemCommand;
        private IAsyncCommand<PodcastCategoryViewModel> podcastAlbumFavoriteCommand;
        private IAsyncCommand<PodcastItemAudioViewModel> podcastItemFavoriteCommand;

        /// <summary>
        /// Page size for continue-listening requests, used by both the initial load and each lazy
        /// load.
        /// </summary>
        private readonly int continueListeningItemsToLoad = 3;
        /// <summary>
        /// Page size for favorite albums and episodes. The initial load requests items 0 to 5, and
        /// each lazy load then requests 6 more starting at the current count. For example, with 6
        /// albums shown, the next request starts at 6.
        /// </summary>
        private readonly int itemsToLoad = 6;

        #endregion

        #region Public properties

        /// <summary>
        /// Result is null before the first load finishes and also when InitializeAsync returns null
        /// because every list is empty.
        /// </summary>
        public TaskLoaderNotifier<FavoritesPodcastLoaderViewModel> Loader { get; }
        /// <summary>
        /// Each command is created on the first get and cached, so bindings always receive the same
        /// instance.
        /// </summary>
        public IAsyncCommand<object> LoadMoreContinueListeningItemsCommand => loadMoreContinueListeningItemsCommand ??= new AsyncCommand<object>(LoadMoreContinueListeningItemsAsync);
        public IAsyncCommand<object> LoadMoreFavoriteAlbumsCommand => loadMoreFavoriteAlbumsCommand ??= new AsyncCommand<object>(LoadMoreFavoriteAlbumsAsync);
        public IAsyncCommand<object> LoadMoreFavoriteItemsCommand => loadMoreFavoriteItemsCommand ??= new AsyncCommand<object>(LoadMoreFavoriteItemsAsync);
        public Command<PodcastCategoryViewModel> PodcastAlbumSelectedCommand => podcastAlbumSelectedCommand ??= new Command<PodcastCategoryViewModel>(PodcastAlbumSelected);
        public IAsyncCommand<PodcastItemAudioViewModel> PlayAndShowItemCommand => playAndShowItemCommand ??= new AsyncCommand<PodcastItemAudioViewModel>(PlayAndShowItem);
        public IAsyncCommand<PodcastItemAudioViewModel> DeleteContinueListeningItemCommand => deleteContinueListeningItemCommand ??= new AsyncCommand<PodcastItemAudioViewModel>(DeleteContinueListeningItemAsync);
        public IAsyncCommand<PodcastCategoryViewModel> PodcastAlbumFavoriteCommand => podcastAlbumFavoriteCommand ??= new AsyncCommand<PodcastCategoryViewModel>(PodcastAlbumFavoriteAsync);
        public IAsyncCommand<PodcastItemAudioViewModel> PodcastItemFavoriteCommand => podcastItemFavoriteCommand ??= new AsyncCommand<PodcastItemAudioViewModel>(PodcastItemFavoriteAsync);

        #endregion

        #region Constructor

        /// <summary>
        /// The services must be resolved before Loader.Load runs, because InitializeAsync uses
        /// favoritesService and favoritesRESTService.
        /// </summary>
        public FavoritesPodcastPageViewModel()
        {
            // Instantiate services to communicate with the api
            favoritesRESTService = ViewModelLocator.ResolveService<IFavoritesRESTService>();
            settingsService = ViewModelLocator.ResolveService<ISettingsService>();
            favoritesService = ViewModelLocator.ResolveService<IFavoritesService>();

            // Subscribe to audio state changes
            audioService.StateChanged += OnStateChanged;

            // Start the load of the podcast page
            Loader = new TaskLoaderNotifier<FavoritesPodcastLoaderViewModel>();
            // The loader's argument is ignored, and the value returned by InitializeAsync becomes
            // Loader.Result.
            Loader.Load((_) => InitializeAsync());

            // Subscribe to favorites changed message
            MessagingCenter.Subscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged", FavoritesChanged);
        }

        /// <summary>
        /// Detaches the audio handler and runs Dispose, so the message subscription is also removed
        /// when the object is finalized.
        /// </summary>
        ~FavoritesPodcastPageViewModel()
        {
            if (audioService is not null)
                audioService.StateChanged -= OnStateChanged;

            // Dispose objects
            this.Dispose();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize view
        /// </summary>
        private async Task<FavoritesPodcastLoaderViewModel> InitializeAsync()
        {
            // Loads the three lists one after another, each forced to start from the beginning.
            // Any failure is rethrown with the localized PageLoadingError text, and the original
            // exception is kept as the inner exception.
            try
            {
                var continueListeningItems = await LoadContinueListeningItemsAsync(true);
                var favoriteAlbums = await favoritesService.LoadFavoritePodcastAlbumsAsync(0, itemsToLoad, true);
                var favoriteItems = await favoritesService.LoadFavoritePodcastEpisodesAsync(0, itemsToLoad, true);

                // "?.Any() != true" treats a null list as empty: null?.Any() gives null, and null
                // != true is true. Only when all three lists are null or empty is null returned.
                if (continueListeningItems?.Any() != true && favoriteAlbums?.Any() != true && favoriteItems?.Any() != true)
                    return null;

                // This is reached only when at least one list has content.
                Loader.ShowEmptyState = false;

                // Verify if some items are actually being played
                continueListeningItems
                    ?.ForEach(p => p.IsPlaying = audioService.MediaPlayerState is not MediaPlayerState.Paused and not MediaPlayerState.Stopped && audioService.MediaId == p.ItemId);

                return new FavoritesPodcastLoaderViewModel
                {
                    ContinueListeningItems = continueListeningItems,
                    FavoriteAlbums = favoriteAlbums,
                    FavoriteItems = favoriteItems
                };
            }
            catch (Exception ex)
            {
                throw new Exception(Language.Current.PageLoadingError, ex);
            }
        }

        /// <summary>
        /// Load the audio and set it as active
        /// </summary>
        /// <param name="podcastItem">Selected audio item</param>
        private async Task PlayAndShowItem(PodcastItemAudioViewModel podcastItem)
        {
            // PlayAsync receives the item as given, and only the selection step below is guarded
            // against null.
            await PlayAsync(podcastItem);

            if (podcastItem is not null)
                ItemSelected(podcastItem);
        }

        /// <summary>
        /// Generic method to navigate to the podcast album page
        /// </summary>
        /// <param name="podcastAlbum">Selected podcast album</param>
        private void PodcastAlbumSelected(PodcastCategoryViewModel podcastAlbum)
        {
            // Navigates by pushing a new album page view model built from the album's ItemId.
            NavigationHelper.PushPage(new PodcastAlbumPageViewModel(podcastAlbum.ItemId));
        }

        /// <summary>
        /// Remove an item from the "Continue Listening" list
        /// </summary>
        /// <param name="podcastItem">Podcast Item</param>
        private async Task DeleteContinueListeningItemAsync(PodcastItemAudioViewModel podcastItem)
        {
            try
            {
                // A null item returns before the overlay is shown, so ShowLoader is never left
                // set.
                if (podcastItem is null)
                    return;

                // The catch block resets the loader overlay if the REST call throws.
                Loader.ShowLoader = true;

                //Reset the media player position to zero
                settingsService.TryRemoveSettings($"{SettingsKey.PodcastItemLastPosition}.{podcastItem.ItemId}");

                // If this throws, the local list is left unchanged and the catch block handles the
                // error.
                await favoritesRESTService.RemovePodcastFromContinueListeningAsync(new ContinueListeningRemoveRequest { ContentId = podcastItem.ItemId });

                // The item is located by ItemId rather than by reference. If it is absent,
                // FirstOrDefault gives null and Remove(null) changes nothing.
                if (Loader.Result?.ContinueListeningItems is not null)
                {
                    // Remove the item from the list
                    Loader.Result.ContinueListeningItems.Remove(Loader.Result.ContinueListeningItems.FirstOrDefault(cli => cli.ItemId == podcastItem.ItemId));

                    // Load again if the liost is empty
                    if (!Loader.Result.ContinueListeningItems.Any())
                        Loader.Load(false);
                }

                Loader.ShowLoader = false;
            }
            catch (Exception ex)
            {
                // Clears the overlay and reports the failure as a snackbar showing the exception's
                // HResult. Nothing is rethrown.
                Loader.ShowLoader = false;
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
        }

        /// <summary>
        /// Load more items (lazy) when scrolling down
        /// </summary>
        public async Task LoadMoreFavoriteAlbumsAsync(object sender)
        {
            try
            {
                // The sender is expected to be the list view that asked for more items. Any other
                // sender, or null, simply skips the busy indicator.
                var listView = sender as SfListView;

                if (listView is not null)
                    listView.IsBusy = true;

                // The offset is the number of albums already shown, or 0 if nothing has loaded
                // yet. The third argument is false here, while the initial load passes true.
                var favoriteAlbums = await favoritesService.LoadFavoritePodcastAlbumsAsync(Loader.Result?.FavoriteAlbums?.Count ?? 0, itemsToLoad, false);

                // Returning here, or throwing, still resets IsBusy on the list view in the finally
                // block.
                if (favoriteAlbums is null)
                    return;

                // A null result returns early, and the finally block still clears IsBusy.
                foreach (var favoriteAlbum in favoriteAlbums)
                {
                    // After the await, this code may not be on the main thread. The adds are then
                    // queued to the main thread in order, so they can run after the finally block
                    // has already cleared IsBusy.
                    if (!MainThread.IsMainThread)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Loader.Result?.FavoriteAlbums?.Add(favoriteAlbum));
                        continue;
                    }

                    Loader.Result?.FavoriteAlbums?.Add(favoriteAlbum);
                }
            }
            catch (Exception ex)
            {
                // Failures become a snackbar with the HResult and are not rethrown, so the command
                // never faults.
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                // Uses a fresh type test rather than the earlier local, so IsBusy is cleared even
                // if the failure happened before that local was set.
                if (sender is SfListView busyListView)
                    busyListView.IsBusy = false;
            }
        }

        /// <summary>
        /// Load more items (lazy) when scrolling down
        /// </summary>
        public async Task LoadMoreFavoriteItemsAsync(object sender)
        {
            try
            {
                var listView = sender as SfListView;

                if (listView is not null)
                    listView.IsBusy = true;

                // Uses the same offset-by-count paging as the album lazy load, with the same page
                // size of 6 and the same finally-based reset of IsBusy.
                var favoriteItems = await favoritesService.LoadFavoritePodcastEpisodesAsync(Loader.Result?.FavoriteItems?.Count ?? 0, itemsToLoad, false);

                if (favoriteItems is null)
                    return;

                foreach (var favoriteItem in favoriteItems)
                {
                    if (!MainThread.IsMainThread)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Loader.Result?.FavoriteItems?.Add(favoriteItem));
                        continue;
                    }

                    Loader.Result?.FavoriteItems?.Add(favoriteItem);
                }
            }
            catch (Exception ex)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                if (sender is SfListView busyListView)
                    busyListView.IsBusy = false;
            }
        }

        /// <summary>
        /// Load more items (lazy) when scrolling down
        /// </summary>
        public async Task LoadMoreContinueListeningItemsAsync(object sender)
        {
            try
            {
                var listView = sender as SfListView;

                if (listView is not null)
                    listView.IsBusy = true;

                // Pages by the continue-listening size of 3. Because force keeps its default of
                // false, the count is used as the offset; with 3 items shown, the request starts
                // at 3.
                var continueListeningItems = await LoadContinueListeningItemsAsync(from: Loader.Result?.ContinueListeningItems?.Count ?? 0);

                if (continueListeningItems is null)
                    return;

                foreach (var item in continueListeningItems)
                {
                    // Verify if the item is actually being played
                    item.IsPlaying = audioService.MediaPlayerState is not MediaPlayerState.Paused and not MediaPlayerState.Stopped && audioService.MediaId == item.ItemId;

                    if (!MainThread.IsMainThread)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Loader.Result?.ContinueListeningItems?.Add(item));
                        continue;
                    }

                    Loader.Result?.ContinueListeningItems?.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Reports the error the same way as the other lazy loads, and IsBusy is still
                // cleared in the finally block.
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                if (sender is SfListView busyListView)
                    busyListView.IsBusy = false;
            }
        }

        /// <summary>
        /// Load the "Continue Listening" items
        /// </summary>
        public async Task<ObservableCollection<PodcastItemAudioViewModel>> LoadContinueListeningItemsAsync(bool force = false, int from = 0)
        {
            // Start again from the first item if it is a force load
            from = force ? 0 : from;

            //Load favorite podcast continue listening items
            var continueListeningItems = await favoritesRESTService.GetFavoritePodcastContinueListeningAsync(new LazyLoadingRequest(from, continueListeningItemsToLoad), cancellationTokenSource);

            // The request is built as LazyLoadingRequest(from, 3), with from forced to 0 when
            // force is true. States are fetched only when at least one item came back.
            if (continueListeningItems is not null && continueListeningItems.Any())
            {
                // Load podcast states to add them to the items
                var itemIds = continueListeningItems.Select(i => i.ItemId).ToList();
                // The call is made for its effect, and any value it returns is not used in this
                // method.
                await podcastService.GetPodcastStatesAsync(itemIds);
            }

            // Returns the collection as received, possibly null or empty. Callers check for null
            // before using it.
            return continueListeningItems;
        }
        #endregion

        #region Private methodes

        /// <summary>
        /// Reacts to favorite changes made elsewhere. An unfavorited entry that is in the list is
        /// removed, with a full reload if the list becomes empty, and a newly added favorite always
        /// triggers a full reload.
        /// </summary>
        private void FavoritesChanged(FavoritesService sender, FavoritesChangedMessage message)
        {
            if (message.ContentType == EContentType.Podcasts)
            {
                // Messages sent while a change is still in progress are skipped, as are messages
                // whose Sender equals the album load method's name. For example, a Sender of
                // "LoadFavoritePodcastAlbumsAsync" is ignored.
                if (!message.IsFavoriteChangeInProgress && message.Sender != nameof(FavoritesService.LoadFavoritePodcastAlbumsAsync))
                {
                    if (!message.IsFavorite && Loader?.Result?.FavoriteAlbums is not null)
                    {
                        var podcastCategory = Loader.Result.FavoriteAlbums.FirstOrDefault(p => p.ItemId == message.ItemId);

                        if (podcastCategory is not null)
                        {
                            Loader.Result.FavoriteAlbums.Remove(podcastCategory);

                            if (!Loader.Result.FavoriteAlbums.Any())
                                Loader.Load(false);

                            // Returns here so the branch below cannot also run a reload.
                            return;
                        }
                    }

                    // Also reached when an unfavorited album was not in the local list. In that
                    // case IsFavorite is false and nothing happens.
                    if (message.IsFavorite)
                    {
                        Loader?.Load(false);
                        return;
                    }
                }
            }
            else if (message.ContentType == EContentType.PodcastItems)
            {
                // Applies the same filtering as the album branch, but compares Sender against the
                // episode load method's name.
                if (!message.IsFavoriteChangeInProgress && message.Sender != nameof(FavoritesService.LoadFavoritePodcastEpisodesAsync))
                {
                    if (!message.IsFavorite && Loader?.Result?.FavoriteItems is not null)
                    {
                        var podcastItem = Loader.Result.FavoriteItems.FirstOrDefault(p => p.ItemId == message.ItemId);

                        if (podcastItem is not null)
                        {
                            Loader.Result.FavoriteItems.Remove(podcastItem);

                            if (!Loader.Result.FavoriteItems.Any())
                                Loader.Load(false);

                            return;
                        }
                    }

                    // Any newly favorited episode reloads all three lists through InitializeAsync.
                    if (message.IsFavorite)
                    {
                        Loader?.Load(false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Remove a podcast from the favorites
        /// </summary>
        /// <param name="podcastAlbum">Selected Podcast Album</param>
        private async Task PodcastAlbumFavoriteAsync(PodcastCategoryViewModel podcastAlbum)
        {
            // A null album returns before the overlay is shown.
            if (podcastAlbum is null)
                return;

            Loader.ShowLoader = true;

            // Passes the album's Name, or the literal "Podcast album" when the name is null.
            await favoritesService.RemoveFavoriteAsync(EContentType.Podcasts, podcastAlbum.ItemId, podcastAlbum.Name ?? "Podcast album");

            // Matches by ItemId, so a stale reference still removes the right entry. If no entry
            // matches, Remove(null) changes nothing.
            if (Loader.Result?.FavoriteAlbums is not null)
                Loader.Result.FavoriteAlbums.Remove(Loader.Result.FavoriteAlbums.FirstOrDefault(sc => sc.ItemId == podcastAlbum.ItemId));

            Loader.ShowLoader = false;
        }

        /// <summary>
        /// Remove an item from the favorites
        /// </summary>
        /// <param name="podcastItem">Podcast Item</param>
        private async Task PodcastItemFavoriteAsync(PodcastItemAudioViewModel podcastItem)
        {
            if (podcastItem is null)
                return;

            Loader.ShowLoader = true;

            // Passes the item's Name, or the literal "Podcast" when the name is null, then removes
            // the matching local entry by ItemId.
            await favoritesService.RemoveFavoriteAsync(EContentType.PodcastItems, podcastItem.ItemId, podcastItem.Name ?? "Podcast");

            if (Loader.Result?.FavoriteItems is not null)
                Loader.Result.FavoriteItems.Remove(Loader.Result.FavoriteItems.FirstOrDefault(sc => sc.ItemId == podcastItem.ItemId));

            Loader.ShowLoader = false;
        }

        /// <summary>
        /// Recomputes every continue-listening flag from the new state. For example, with state
        /// Playing and MediaId 42, only the item with ItemId 42 becomes true. With Paused or
        /// Stopped, every item becomes false.
        /// </summary>
        private Task OnStateChanged(MediaPlayerState mediaPlayerState)
        {
            // Returns without changes when nothing has loaded yet or the last load produced a null
            // result.
            if (Loader.Result?.ContinueListeningItems is null)
                return Task.CompletedTask;

            Loader.Result.ContinueListeningItems
                .ForEach(audioItem =>
                {
                    audioItem.IsPlaying = mediaPlayerState switch
                    {
                        MediaPlayerState.Paused or MediaPlayerState.Stopped => false,
                        _ => audioService.MediaId == audioItem.ItemId,
                    };
                });

            // The work is synchronous, so an already completed task is returned to match the
            // event's Task-returning signature.
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            // Unsubscribe to messages
            MessagingCenter.Unsubscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged");

            // Removing a handler that is not attached has no effect, so this may run both here and
            // from the finalizer.
            if (audioService is not null)
                audioService.StateChanged -= OnStateChanged;

            // The base cleanup runs last, after this class has removed its own subscriptions.
            base.Dispose();
        }
    }
}
