/*
 * Drives the playlist tab of the favorites screen. The constructor starts a TaskLoaderNotifier
 * that fetches the first page of favorite playlists. Later pages are added to the loaded
 * collection on demand. Tapping a playlist opens its content page. The favorite command removes a
 * playlist through the favorites service and then from the local list. A MessagingCenter
 * subscription removes un-favorited playlists or reloads everything when one is added, and Dispose
 * unsubscribes.
 */
using Common.Constants;
using Common.Enumerators.User;
using Common.Helpers;
using Common.ViewModels.Playlist;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using WeldeLor.Services;
using Sharpnado.TaskLoaderView;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesPlaylistPageViewModel : Playlist.PlaylistViewModelBase
    {
        #region Private Fields

        private readonly IFavoritesRESTService favoritesRESTService;
        private readonly IFavoritesService favoritesService;

        IAsyncCommand<object> loadMorePlaylistsCommand;
        IAsyncCommand<PlaylistItemViewModel> playlistItemFavoriteCommand;
        Command<PlaylistItemViewModel> playlistItemSelectedCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Result is null until a load returns at least one playlist. Every later change edits
        /// Result's FavoritePlaylistItems in place.
        /// </summary>
        public TaskLoaderNotifier<FavoritesPlaylistLoaderViewModel> Loader { get; }

        public Command<PlaylistItemViewModel> PlaylistItemSelectedCommand =>
            playlistItemSelectedCommand ?? (playlistItemSelectedCommand = new Command<PlaylistItemViewModel>(PlaylistItemSelected));

        public IAsyncCommand<object> LoadMorePlaylistsCommand =>
            loadMorePlaylistsCommand ?? (loadMorePlaylistsCommand =
                new AsyncCommand<object>(LoadMorePlaylistsAsync));

        public IAsyncCommand<PlaylistItemViewModel> PlaylistItemFavoriteCommand =>
            playlistItemFavoriteCommand ?? (playlistItemFavoriteCommand = new AsyncCommand<PlaylistItemViewModel>(PlaylistItemFavoriteAsync));


        #endregion

        /// <summary>
        /// 16 playlists per request. For example, with 32 loaded the next request passes 32 as its
        /// first argument.
        /// </summary>
        int itemsToLoad = 16;

        public FavoritesPlaylistPageViewModel() 
        {
            favoritesRESTService = ViewModelLocator.ResolveService<IFavoritesRESTService>();
            favoritesService = ViewModelLocator.ResolveService<IFavoritesService>();

            // favoritesService is resolved above because the loading function started here uses it
            // immediately.
            Loader = new TaskLoaderNotifier<FavoritesPlaylistLoaderViewModel>();
            // The notifier's bool argument is discarded. Load() without an argument, as used in
            // FavoritesChanged, reruns this function.
            Loader.Load(_ => InitializeAsync());

			// Subscribe on message.
			MessagingCenter.Subscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged", FavoritesChanged);
		}

        private async Task<FavoritesPlaylistLoaderViewModel> InitializeAsync()
        {
            try
            {
                // Offset 0 here means a reload always rebuilds the list from the first page.
                var favoriteCatalogueItems = await favoritesService.LoadFavoritePlaylistsAsync(0, itemsToLoad, true);
                if (favoriteCatalogueItems != null && favoriteCatalogueItems.Any())
                {
                    Loader.ShowEmptyState = false;

                    return new FavoritesPlaylistLoaderViewModel
                    {
                        FavoritePlaylistItems = favoriteCatalogueItems
                    };
                }

                // An empty or null page leaves Result null instead of holding an empty collection.
                return null;
            }
            catch (Exception exception)
            {
                // The original exception is kept as the inner exception under the localized
                // page-loading message.
                throw new Exception(Language.Current.PageLoadingError, exception);
            }
        }

        /// <summary>
        /// Builds a PlaylistContentPageViewModel from the tapped item's ItemId and pushes it
        /// through NavigationHelper.
        /// </summary>
        private void PlaylistItemSelected(PlaylistItemViewModel playlistItem) => NavigationHelper.PushPage(new Playlist.PlaylistContentPageViewModel(playlistItem.ItemId));    

        public async Task LoadMorePlaylistsAsync(object sender)
        {
            try
            {
                // The busy indicator is used only when the command parameter is the SfListView
                // itself; any other sender skips it.
                if (sender is SfListView listView)
                    listView.IsBusy = true;

                // Passes the count already loaded as the first argument, or 0 when there is no
                // Result yet.
                var favoriteCatalogueItems = await favoritesService.LoadFavoritePlaylistsAsync(Loader.Result?.FavoritePlaylistItems?.Count ?? 0, itemsToLoad, false);

                // Returning here still clears the busy flag on the list view in the finally block.
                if (favoriteCatalogueItems == null)
                    return;

                // Add elements to an collection - for better performance add it is done on main(UI) thread.
                foreach (var playlistItem in favoriteCatalogueItems)
                {
                    // Adds go straight to the collection on the UI thread; otherwise each one is
                    // queued there and may land after the method returns.
                    if (!MainThread.IsMainThread)
                        MainThread.BeginInvokeOnMainThread(() => { Loader.Result?.FavoritePlaylistItems?.Add(playlistItem); });
                    else
                        Loader.Result?.FavoritePlaylistItems?.Add(playlistItem);
                }
            }
            catch (Exception ex)
            {
                // Failures end in a snackbar showing the HResult and are not passed on to the
                // caller.
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
            }
            finally
            {
                // Clears the flag after success, a null page or a caught error alike.
                if (sender is SfListView busyListView)
                    busyListView.IsBusy = false;
            }
        }

		/// <summary>
		/// Only finished playlist changes count here. Messages whose Sender equals the name of
		/// LoadFavoritePlaylistsAsync are skipped.
		/// </summary>
		private void FavoritesChanged(FavoritesService sender, FavoritesChangedMessage message)
		{
			// If item is upadated
			if (message.ContentType == EContentType.Playlists && !message.IsFavoriteChangeInProgress && message.Sender != nameof(favoritesService.LoadFavoritePlaylistsAsync))
			{
				// Removing the last matching playlist empties the list, which triggers a full
				// reload. An added favorite always reloads from the start and is never inserted
				// locally.
				if (!message.IsFavorite)
				{
					if (Loader?.Result?.FavoritePlaylistItems != null)
					{
						var itemPlaylist = Loader.Result.FavoritePlaylistItems.FirstOrDefault(p => p.ItemId == message.ItemId);
						if (itemPlaylist != null)
						{
							Loader.Result.FavoritePlaylistItems.Remove(itemPlaylist);

							if (!Loader.Result.FavoritePlaylistItems.Any())
								Loader?.Load();
						}
					}
				}
				else
				{
					// Add item to loaded catalogue items
					if (message.IsFavorite)
						Loader?.Load();
				}
			}
		}

		/// <summary>
		/// A null item does nothing. When the item has no Name, "Playlist" is passed to the service
		/// instead.
		/// </summary>
		private async Task PlaylistItemFavoriteAsync(PlaylistItemViewModel playlistItem)
		{
			if (playlistItem is null)
				return;

			// The overlay covers both the service call and the removal from the local list. If no
			// item matches the ItemId, Remove gets null and nothing changes.
			Loader.ShowLoader = true;

			// Remove item from favorites.
			await favoritesService.RemoveFavoriteAsync(EContentType.Playlists, playlistItem.ItemId, playlistItem.Name ?? "Playlist");

			// Remove item
			if (Loader.Result?.FavoritePlaylistItems != null)
				Loader.Result.FavoritePlaylistItems.Remove(Loader.Result.FavoritePlaylistItems.FirstOrDefault(sc => sc.ItemId == playlistItem.ItemId));

			Loader.ShowLoader = false;
		}

		/// <summary>
		/// The key and the type arguments must match the constructor's Subscribe for the
		/// subscription to be removed.
		/// </summary>
		public override void Dispose()
        {
			// Unsubscribe from messaging center
			MessagingCenter.Unsubscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged");
			base.Dispose();
        }
    }
}
