/*
 * Drives the news tab of the favorites screen. On construction it starts a TaskLoaderNotifier that
 * fetches the first page of bookmarked news from the favorites service. Later pages are appended
 * to that same collection when the list asks for more. Removing a bookmark goes through the
 * service and then drops the item from the local list. A MessagingCenter subscription keeps the
 * list in step with favorite changes made elsewhere, either removing an item or reloading from
 * scratch, and Dispose ends that subscription.
 */
using Common;
using Common.Constants;
using Common.Enumerators.User;
using Common.Helpers;
using Common.Models.General;
using Common.ViewModels.General;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using WeldeLor.Services;
using WeldeLor.ViewModels.General;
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
    public class FavoritesNewsPageViewModel : ReactiveViewModelBase
    {
        #region Private Fields

        private readonly IFavoritesRESTService favoritesRESTService;
        private readonly IFavoritesService favoritesService;

        private IAsyncCommand<object> loadMoreBookmarkedNewsCommand;
        private IAsyncCommand<PostListItemViewModel> bookmarkCommand;
        private Command<PostListItemViewModel> itemSelectedCommand;

		#endregion

		#region Public Properties

		/// <summary>
		/// Paging, removal and change messages all modify the collection in Result. Result is null
		/// before the first load finishes and whenever a load comes back empty.
		/// </summary>
		public TaskLoaderNotifier<FavoritesNewsLoaderViewModel> Loader { get; }

		public Command<PostListItemViewModel> ItemSelectedCommand =>
			itemSelectedCommand ?? (itemSelectedCommand = new Command<PostListItemViewModel>(PlaylistItemSelected));					

		public IAsyncCommand<object> LoadMoreBookmarkedNewsCommand =>
			loadMoreBookmarkedNewsCommand ?? (loadMoreBookmarkedNewsCommand =
				new AsyncCommand<object>(LoadMoreBookmarkedNewsAsync));

		public IAsyncCommand<PostListItemViewModel> BookmarkCommand =>
			bookmarkCommand ?? (bookmarkCommand = new AsyncCommand<PostListItemViewModel>(BookmarkAsync));
		#endregion

		/// <summary>
		/// Page size used by both the first load and each further page.
		/// </summary>
		int itemsToLoad = 10;

		public FavoritesNewsPageViewModel()
		{
			favoritesRESTService = ViewModelLocator.ResolveService<IFavoritesRESTService>();
			favoritesService = ViewModelLocator.ResolveService<IFavoritesService>();

			// The services must be resolved before Load is called, because the loading function
			// reads favoritesService as soon as it starts.
			Loader = new TaskLoaderNotifier<FavoritesNewsLoaderViewModel>();
			// The bool the notifier hands to the loading function is ignored. A later Load() with
			// no argument reruns this same function.
			Loader.Load(_ => InitializeAsync());

			// Subscribe on message.
			MessagingCenter.Subscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged", FavoritesChanged);
		}

		private async Task<FavoritesNewsLoaderViewModel> InitializeAsync()
		{
			try
			{
				// Always starts at 0, so every reload replaces Result with a fresh first page
				// rather than extending it.
				var favoriteCatalogueItems = await favoritesService.LoadBookmarkedNewsAsync(0, itemsToLoad, true);
				if (favoriteCatalogueItems != null && favoriteCatalogueItems.Any())
				{
					Loader.ShowEmptyState = false;					

					return new FavoritesNewsLoaderViewModel
					{
						BookmarkedNewsItems = favoriteCatalogueItems
					};
				}
				// A null or empty page gives a null Result, which the paging and removal code
				// treat as nothing loaded.
				return null;
			}
			catch (Exception exception)
			{
				// Any failure is rethrown with the localized page-loading message, and the
				// original exception is kept as the inner one, so the load fails through the
				// notifier.
				throw new Exception(Language.Current.PageLoadingError, exception);
			}
		}
		private void PlaylistItemSelected(PostListItemViewModel newsItem) => NavigationHelper.PushPage(new PostContentViewModel(newsItem.ItemId));

		public async Task LoadMoreBookmarkedNewsAsync(object sender)
		{
			try
			{
				if (sender is SfListView listView)
					listView.IsBusy = true;

				// The count of items already held is the first argument. With 10 loaded it passes
				// 10 and asks for 10 more; with no Result it passes 0.
				var bookmarkedNewsItems = await favoritesService.LoadBookmarkedNewsAsync(Loader.Result?.BookmarkedNewsItems?.Count ?? 0, itemsToLoad, false);

				// On a null result the list's busy flag is still cleared by the finally block
				// below.
				if (bookmarkedNewsItems == null)
					return;

				// Add elements to an collection - for better performance add it is done on main(UI) thread.
				foreach (var bookmarkedNewsItem in bookmarkedNewsItems)
				{
					// Off the UI thread each Add is queued with BeginInvokeOnMainThread, so the
					// items may only appear after this method has returned.
					if (!MainThread.IsMainThread)
						MainThread.BeginInvokeOnMainThread(() => { Loader.Result?.BookmarkedNewsItems?.Add(bookmarkedNewsItem); });
					else
						Loader.Result?.BookmarkedNewsItems?.Add(bookmarkedNewsItem);
				}
			}
			catch (Exception ex)
			{
				// Errors are not rethrown; the user sees a snackbar with the generic message
				// followed by the exception's HResult.
				await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
			}
			finally
			{
				if (sender is SfListView busyListView)
					busyListView.IsBusy = false;
			}
		}

		private async Task BookmarkAsync(PostListItemViewModel newsItem)
		{
			// A null item is ignored. The bookmark is removed through the service first, then
			// matched by ItemId in the local list. If nothing matches, Remove receives null and
			// the collection stays unchanged.
			if (newsItem is null)
				return;

			// The loader overlay stays up while the service call and the local removal run.
			Loader.ShowLoader = true;

			// Remove item from favorites.
			await favoritesService.RemoveFavoriteAsync(EContentType.News, newsItem.ItemId, newsItem.Name ?? "");

			// Remove item
			if (Loader.Result?.BookmarkedNewsItems != null)
				Loader.Result.BookmarkedNewsItems.Remove(Loader.Result.BookmarkedNewsItems.FirstOrDefault(sc => sc.ItemId == newsItem.ItemId));

			Loader.ShowLoader = false;
		}

		/// <summary>
		/// Acts only on news messages whose change has finished and whose Sender is not the name of
		/// LoadBookmarkedNewsAsync. This way messages raised from loading itself are skipped.
		/// </summary>
		private void FavoritesChanged(FavoritesService sender, FavoritesChangedMessage message)
		{
			// If item is upadated
			if (message.ContentType == EContentType.News && !message.IsFavoriteChangeInProgress && message.Sender != nameof(favoritesService.LoadBookmarkedNewsAsync))
			{
				// An un-bookmark removes the item with the matching ItemId, and if that leaves the
				// list empty the whole load reruns. A new bookmark is not inserted locally; it
				// also triggers a full reload from offset 0.
				if (!message.IsFavorite)
				{
					if (Loader?.Result?.BookmarkedNewsItems != null)
					{
						var newsItem = Loader.Result.BookmarkedNewsItems.FirstOrDefault(p => p.ItemId == message.ItemId);
						if (newsItem != null)
						{
							Loader.Result.BookmarkedNewsItems.Remove(newsItem);

							if (!Loader.Result.BookmarkedNewsItems.Any())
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
		/// Uses the same sender type, message type and key as the constructor's Subscribe, so
		/// FavoritesChanged stops being called for this instance.
		/// </summary>
		public override void Dispose()
		{
			// Unsubscribe from messaging center
			MessagingCenter.Unsubscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged");
			base.Dispose();
		}

	}
}
