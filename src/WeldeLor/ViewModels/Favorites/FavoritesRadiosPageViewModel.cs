/*
 * Loads the user's favorite radios in pages from favoritesService and holds them as a
 * FavoritesRadiosLoaderViewModel in Loader.Result. The first page comes from InitializeAsync,
 * which the Loader runs. Later pages are appended when the list view asks for more. The list is
 * kept in step with "FavoritesChanged" messages from FavoritesService: an unfavorited radio is
 * removed, and a new favorite reloads the Loader. Selecting a radio switches to the channels page
 * and selects the matching radio in the start page's carousel. The subscription made in the
 * constructor is removed in Dispose.
 */
using Common.Constants;
using Common.Enumerators.User;
using Common.Helpers;
using Common.Models.General;
using Common.ViewModels.Radios;
using Newtonsoft.Json;
using WeldeLor.Enumerators.General;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using WeldeLor.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesRadiosPageViewModel : ReactiveViewModelBase
    {
        #region Properties

        private readonly IFavoritesRESTService favoritesRESTService;

        private readonly IFavoritesService favoritesService;

        private IAsyncCommand<object> loadMoreFavoritesCommand;
        private Command<RadioViewModel> radioSelectedCommand;
        private IAsyncCommand<RadioViewModel> radioItemFavoriteCommand;

        #endregion

        #region TaskLoaderNotifier

        public Sharpnado.TaskLoaderView.TaskLoaderNotifier<FavoritesRadiosLoaderViewModel> Loader { get; }

        #endregion

        #region TaskLoaderCommands

        /// <summary>
        /// Command to load more favorite radios.
        /// </summary>
        public IAsyncCommand<object> LoadMoreFavoritesCommand
        {
            get { return loadMoreFavoritesCommand ?? (loadMoreFavoritesCommand = new AsyncCommand<object>(LoadMoreFavoritesAsync)); }
        }

        /// <summary>
        /// Opens the radio selected command.
        /// </summary>
        public Command<RadioViewModel> RadioSelectedCommand
        {
            get { return radioSelectedCommand ?? (radioSelectedCommand = new Command<RadioViewModel>(RadioSelected)); }
        }

        /// <summary>
        /// Remove item from list.
        /// </summary>
        public IAsyncCommand<RadioViewModel> RadioItemFavoriteCommand
        {
            get { return radioItemFavoriteCommand ?? (radioItemFavoriteCommand = new AsyncCommand<RadioViewModel>(RadioItemFavoriteAsync)); }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Page size for both the first load and each further page: the first load asks for items 0
        /// to 15, and each later page starts at the current count.
        /// </summary>
        private int itemsToLoad = 16;

        #endregion

        #region Constructor

        public FavoritesRadiosPageViewModel()
        {
            favoritesRESTService = ViewModelLocator.ResolveService<IFavoritesRESTService>();

            favoritesService = ViewModelLocator.ResolveService<IFavoritesService>();

            Loader = new Sharpnado.TaskLoaderView.TaskLoaderNotifier<FavoritesRadiosLoaderViewModel>();
            // When there are no favorites, InitializeAsync returns null and Loader.Result stays
            // null, which is why every other method null-checks Result.
            Loader.Load(_ => InitializeAsync());

            // Dispose unsubscribes with the same sender type, message type and key, so these three
            // must stay in step.
            MessagingCenter.Subscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged", FavoritesChanged);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the content of the page.
        /// </summary>
        /// <returns>The loaded favorite radios, or null when there are none.</returns>
        private async Task<FavoritesRadiosLoaderViewModel> InitializeAsync()
        {
            try
            {
                // Offset 0 and itemsToLoad items; the third argument is true here and false when
                // loading more.
                var favoriteRadios = await favoritesService.LoadFavoriteRadiosAsync(0, itemsToLoad, true);

                // A null result and an empty result both fall through to return null.
                if (favoriteRadios?.Any() == true)
                {
                    // Only cleared here, once items exist; nothing shown sets it back.
                    Loader.ShowEmptyState = false;

                    return new FavoritesRadiosLoaderViewModel
                    {
                        FavoriteRadios = favoriteRadios
                    };
                }

                return null;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the localized page-loading message, and the
                // original exception is kept as the inner exception.
                throw new Exception(Language.Current.PageLoadingError, ex);
            }
        }

        /// <summary>
        /// Navigates to selected radio
        /// </summary>
        /// <param name="radio"></param>
        private void RadioSelected(RadioViewModel radio)
        {
            // With no navigation action registered, selecting a radio does nothing at all.
            if (NavigationHelper.NavigationToPageAction != null)
            {
                NavigationHelper.NavigationToPageAction.Invoke(ENavigationPage.Channels);

                StartPageViewModel startPageViewModel = ViewModelLocator.ResolveService<StartPageViewModel>();
                // The start page's own radio instance is looked up by Id, so its carousel selects
                // its own item rather than the favorites item passed in.
                if (startPageViewModel != null && startPageViewModel.RadiosPageViewModel != null && RadioCarouselHelper.ForceSelectItem != null)
                {
                    var radioItem = startPageViewModel.RadiosPageViewModel.RadioItems.FirstOrDefault(a => a.Id == radio.Id);
                    if (radioItem != null)
                    {
                        startPageViewModel.RadiosPageViewModel.SelectedRadio = radioItem;

                        // Posted to the main thread after SelectedRadio is set, so the carousel is
                        // forced onto the item that is already selected.
                        Application.Current.Dispatcher.BeginInvokeOnMainThread(() =>
                        {
                            RadioCarouselHelper.ForceSelectItem.Invoke(radioItem);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Load more favorite radios on list scrolled to end.
        /// </summary>
        /// <returns>The more favorites async.</returns>
        public async Task LoadMoreFavoritesAsync(object sender)
        {
            try
            {
                // When the sender is not an SfListView, the page still loads but no busy indicator
                // is shown.
                var listView = sender as SfListView;
                if (listView != null)
                {
                    listView.IsBusy = true;
                }

                // The offset is the count already held, so with 16 loaded the next page starts at
                // 16; a null result leaves the list as it is, and the busy flag is cleared below.
                var favoriteRadios = await favoritesService.LoadFavoriteRadiosAsync(Loader.Result?.FavoriteRadios?.Count ?? 0, itemsToLoad, false);
                if (favoriteRadios == null) { return; }

                foreach (var favoriteRadio in favoriteRadios)
                {
                    // Off the main thread, each add is posted to the main thread, so those adds
                    // can land after this method has returned.
                    if (!MainThread.IsMainThread)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Loader.Result?.FavoriteRadios?.Add(favoriteRadio);
                        });
                    }
                    else
                    {
                        Loader.Result?.FavoriteRadios?.Add(favoriteRadio);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown; a snack bar shows the unknown-error text with the
                // exception's HResult.
                await SnackBarHelper.DisplayErrorSnackBarAsync(string.Format("{0} ({1})", Language.Current.MessageValidationErrorUnknown, ex.HResult));
            }
            finally
            {
                if (sender is SfListView busyListView)
                {
                    busyListView.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Favorites values changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="message">Message</param>
        private void FavoritesChanged(FavoritesService sender, FavoritesChangedMessage message)
        {
            // Only channel messages for finished changes are handled, and messages whose Sender
            // names LoadFavoriteRadiosAsync are skipped.
            if (message.ContentType == EContentType.Channel &&
                message.IsFavoriteChangeInProgress == false &&
                message.Sender != nameof(favoritesService.LoadFavoriteRadiosAsync))
            {
                if (message.IsFavorite == false && Loader?.Result?.FavoriteRadios != null)
                {
                    var removeItem = Loader.Result.FavoriteRadios.FirstOrDefault(p => p.Id == message.ItemId);
                    if (removeItem != null)
                    {
                        Loader.Result.FavoriteRadios.Remove(removeItem);

                        // Removing the last item reloads the Loader instead of leaving an empty
                        // list.
                        if (Loader.Result.FavoriteRadios.Any() == false)
                        {
                            Loader?.Load(false);
                        }
                    }
                }

                if (message.IsFavorite == true)
                {
                    // A new favorite is not inserted here; the whole Loader is reloaded from the
                    // service.
                    Loader?.Load(false);
                }
            }
        }

        /// <summary>
        /// Remove item from favorite list
        /// </summary>
        /// <param name="radio">Radio to remove</param>
        private async Task RadioItemFavoriteAsync(RadioViewModel radio)
        {
            if (radio == null) { return; }

            // A null name is passed as "Radio". If this call throws, the item is not removed from
            // the list.
            await favoritesService.RemoveFavoriteAsync(EContentType.Channel, radio.Id, radio.Name ?? "Radio");

            if (Loader.Result?.FavoriteRadios != null)
            {
                // Removes the item by Id, so a different instance with the same Id still matches.
                Loader.Result.FavoriteRadios.Remove(Loader.Result.FavoriteRadios.FirstOrDefault(sc => sc.Id == radio.Id));
            }

            Loader.ShowLoader = false;
        }

        public override void Dispose()
        {
            MessagingCenter.Unsubscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged");

            base.Dispose();
        }

        #endregion
    }
}
