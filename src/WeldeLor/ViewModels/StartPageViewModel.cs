/*
 * Runs the tabbed start screen of the app. One selected ENavigationPage decides which page view
 * model is created on first visit and shown, and a sub-page enum per tab picks the depth inside
 * the playlist, podcast, news, marketing and poll tabs. NavigationHelper events drive navigation:
 * a push shows a detail view model and records it on the current tab's stack with the tab it came
 * from, a pop disposes the top entry and shows the next one or returns to a root page, and a
 * direct jump only changes the tab. Setting SelectedNavigationPage is the central step, because it
 * loads the tab, updates player and navigation visibility and raises the layout properties that
 * depend on the tab. Login state is read once at start and then follows the authorization
 * service's events.
 */
using Common.Enumerators.Settings;
using Common.Helpers;
using Common.Interfaces.Models;
using Common.Models.General;
using WeldeLor.Constants;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Interfaces.ViewModels.Radios;
using WeldeLor.Services;
using WeldeLor.ViewModels.Clubcard;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.ViewModels.General;
using WeldeLor.ViewModels.News;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.ViewModels.Radios;
using WeldeLor.ViewModels.Settings;
using WeldeLor.ViewModels.Playlist;
using WeldeLor.Views.General;
using ReactiveUI;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using Common.Constants;
using WeldeLor.Services.REST;
using System.Reactive;

namespace WeldeLor.ViewModels
{
    /// <summary>
    /// With AllMembers set, Preserve stops the linker from stripping members that the bindings only
    /// reach by property name.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class StartPageViewModel : ReactiveViewModelBase
    {
        #region Private fields.
        /// <summary>
        /// Must resolve, because the constructor throws ArgumentNullException without it; the other
        /// two services are used without a null check.
        /// </summary>
        private readonly IAuthorizationService authorizationService;
        private readonly ISettingsService settingsService;
        private readonly INowPlayingService nowPlayingService;

        /// <summary>
        /// Read by the pop handler, so a logged-out user who backs out of a Favorites detail lands
        /// on Channels instead.
        /// </summary>
        private bool isLoggedIn;

        /// <summary>
        /// Each tab's view model stays null until CheckAndLoadView first visits that tab, and is
        /// then kept for later visits.
        /// </summary>
        private IRadiosPageViewModel radiosPageViewModel;
        private PlaylistsPageViewModel playlistsPageViewModel;
        private PlaylistContentPageViewModel playlistContentPageViewModel;
        private PodcastPageViewModel podcastPageViewModel;
        private PodcastAlbumPageViewModel podcastAlbumPageViewModel;
        private PodcastContentPageViewModel podcastContentPageViewModel;
        private NewsPageViewModel newsPageViewModel;
        /// <summary>
        /// News and marketing share the list and content view model types; ShowRelatedView decides
        /// which of the two slots receives a pushed instance.
        /// </summary>
        private PostListByCategoryViewModel newsListByCategoryViewModel;
        private PostContentViewModel newsContentViewModel;
        private PostListByCategoryViewModel marketingListByCategoryViewModel;
        private PostContentViewModel marketingContentViewModel;
        private MarketingPageViewModel marketingPageViewModel;
        private FavoritesPageViewModel favoritesPageViewModel;
        private PlayerPageViewModel playerPageViewModel;
        private SettingsPageViewModel settingsPageViewModel;
        private PollPageViewModel pollPageViewModel;
        private ClubcardPageViewModel clubcardPageViewModel;
        private Poll.PollContentViewModel pollContentPageViewModel;

        /// <summary>
        /// Unlike the tab view models, the poll menu is created when this object is constructed.
        /// </summary>
        private PollNavigationMenuViewModel pollNavigationMenu = new PollNavigationMenuViewModel();


        private ENavigationPage selectedNavigationPage;
        private EPlaylistSubPage selectedPlaylistSubPage;
        private EPodcastSubPage selectedPodcastSubPage;
        private ENewsSubPage selectedNewsSubPage;
        private EMarketingSubPage selectedMarketingSubPage;
        private EPollSubPage selectedPollSubPage;

        /// <summary>
        /// Only shown while no tab is selected; on any tab the getter reports 1 instead.
        /// </summary>
        private double titleViewBackgroundImageOpacity;
        private bool isPlayerViewVisible;
        private bool isNavigationVisible;

        /// <summary>
        /// Holds one stack per tab except None, filled by Initialize. A pushed entry goes onto the
        /// stack of the tab shown after the push and records the tab that was selected before it,
        /// which is where an emptied stack returns to.
        /// </summary>
        private ConcurrentDictionary<ENavigationPage, ConcurrentStack<(ENavigationPage PreviousPage, IReactiveViewModel ViewModel)>> navigationStack = new ConcurrentDictionary<ENavigationPage, ConcurrentStack<(ENavigationPage PreviousPage, IReactiveViewModel ViewModel)>>();
        #endregion

        #region Public properties.
        /// <summary>
        /// Row 0 while no tab is selected, otherwise row 1 below the title area.
        /// </summary>
        public int ViewRow => SelectedNavigationPage == ENavigationPage.None ? 0 : 1;

        /// <summary>
        /// Example: navigation visible on Podcasts gives 1; navigation visible with None gives 2;
        /// navigation hidden gives 2 on any tab. CheckAndLoadView sets IsNavigationVisible to true
        /// on every call in this class.
        /// </summary>
        public int ViewRowSpan => IsNavigationVisible ? SelectedNavigationPage == ENavigationPage.None ? 2 : 1 : 2;

        /// <summary>
        /// On Android the top margin is 0; on other platforms it is the negative status bar height,
        /// which pulls the radios view up under the status bar.
        /// </summary>
        public Thickness? RadiosViewMargin => new Thickness(0, Device.RuntimePlatform == Device.Android ? 0 : 0 - UIGlobal.StatusBarHeight, 0, 0);

        public double NavigationViewHeight => UIGlobal.NavigationViewHeight;

        /// <summary>
        /// On Android this is the navigation base height minus 20; elsewhere -1, the value
        /// Xamarin.Forms uses for an unset height request.
        /// </summary>
        public double LogoHeight => Device.RuntimePlatform == Device.Android ? UIGlobal.NavigationViewBaseHeight - 20 : -1;

        /// <summary>
        /// Keeps the navigation view clear of the system navigation bar by its height.
        /// </summary>
        public Thickness? NavigationViewMargin => new Thickness(0, 0, 0, UIGlobal.NavigationBarHeight);

        /// <summary>
        /// The resource indexer throws if PrimaryDarkColor is missing from the application
        /// resources; with no tab selected the title area is transparent.
        /// </summary>
        public Color TitleViewBackgroundColor => SelectedNavigationPage != ENavigationPage.None ? (Color)Application.Current.Resources["PrimaryDarkColor"] : Color.Transparent;

        public double TitleViewBackgroundImageOpacity
        {
            // The getter depends on SelectedNavigationPage, so that setter raises this property
            // itself; a stored value is only visible while the tab is None.
            get => SelectedNavigationPage != ENavigationPage.None ? 1 : titleViewBackgroundImageOpacity;
            set => this.RaiseAndSetIfChanged(ref titleViewBackgroundImageOpacity, value);
        }

        public bool IsLoggedIn
        {
            get => isLoggedIn;
            set => this.RaiseAndSetIfChanged(ref isLoggedIn, value);
        }

        public IRadiosPageViewModel RadiosPageViewModel
        {
            get => radiosPageViewModel;
            set => this.RaiseAndSetIfChanged(ref radiosPageViewModel, value);
        }

        public PlaylistsPageViewModel PlaylistsPageViewModel
        {
            get => playlistsPageViewModel;
            set => this.RaiseAndSetIfChanged(ref playlistsPageViewModel, value);
        }

        public PlaylistContentPageViewModel PlaylistContentPageViewModel
        {
            get => playlistContentPageViewModel;
            set => this.RaiseAndSetIfChanged(ref playlistContentPageViewModel, value);
        }

        public PodcastPageViewModel PodcastPageViewModel
        {
            get => podcastPageViewModel;
            set => this.RaiseAndSetIfChanged(ref podcastPageViewModel, value);
        }

        public PodcastAlbumPageViewModel PodcastAlbumPageViewModel
        {
            get => podcastAlbumPageViewModel;
            set => this.RaiseAndSetIfChanged(ref podcastAlbumPageViewModel, value);
        }

        public PodcastContentPageViewModel PodcastContentPageViewModel
        {
            get => podcastContentPageViewModel;
            set => this.RaiseAndSetIfChanged(ref podcastContentPageViewModel, value);
        }

        public NewsPageViewModel NewsPageViewModel
        {
            get => newsPageViewModel;
            set => this.RaiseAndSetIfChanged(ref newsPageViewModel, value);
        }

        public PostListByCategoryViewModel NewsListByCategoryPageViewModel
        {
            get => newsListByCategoryViewModel;
            set => this.RaiseAndSetIfChanged(ref newsListByCategoryViewModel, value);
        }

        public PostContentViewModel NewsContentPageViewModel
        {
            get => newsContentViewModel;
            set => this.RaiseAndSetIfChanged(ref newsContentViewModel, value);
        }

        public PostListByCategoryViewModel MarketingListByCategoryPageViewModel
        {
            get => marketingListByCategoryViewModel;
            set => this.RaiseAndSetIfChanged(ref marketingListByCategoryViewModel, value);
        }

        public PostContentViewModel MarketingContentPageViewModel
        {
            get => marketingContentViewModel;
            set => this.RaiseAndSetIfChanged(ref marketingContentViewModel, value);
        }

        public MarketingPageViewModel MarketingPageViewModel
        {
            get => marketingPageViewModel;
            set => this.RaiseAndSetIfChanged(ref marketingPageViewModel, value);
        }

        public FavoritesPageViewModel FavoritesPageViewModel
        {
            get => favoritesPageViewModel;
            set => this.RaiseAndSetIfChanged(ref favoritesPageViewModel, value);
        }

        public PlayerPageViewModel PlayerPageViewModel
        {
            get => playerPageViewModel;
            set => this.RaiseAndSetIfChanged(ref playerPageViewModel, value);
        }

        public SettingsPageViewModel SettingsPageViewModel
        {
            get => settingsPageViewModel;
            set => this.RaiseAndSetIfChanged(ref settingsPageViewModel, value);
        }

        public PollPageViewModel PollPageViewModel
        {
            get => pollPageViewModel;
            set => this.RaiseAndSetIfChanged(ref pollPageViewModel, value);
        }

        public Poll.PollContentViewModel PollContentPageViewModel
        {
            get => pollContentPageViewModel;
            set => this.RaiseAndSetIfChanged(ref pollContentPageViewModel, value);
        }

        public PollNavigationMenuViewModel PollNavigationMenu
        {
            get => pollNavigationMenu;
            set => this.RaiseAndSetIfChanged(ref pollNavigationMenu, value);
        }

        public ClubcardPageViewModel ClubcardPageViewModel
        {
            get => clubcardPageViewModel;
            set => this.RaiseAndSetIfChanged(ref clubcardPageViewModel, value);
        }

        /// <summary>
        /// The setter is the single entry point for changing tabs, used by commands, navigation
        /// handlers and ShowRelatedView alike.
        /// </summary>
        public ENavigationPage SelectedNavigationPage
        {
            get => selectedNavigationPage;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedNavigationPage, value);
                // Runs on every assignment, even when the value is unchanged and no change
                // notification is sent, so reselecting Channels reloads now-playing data again.
                CheckAndLoadView(value);

                // These computed properties have no backing field tied to the tab, so their
                // bindings only refresh through these explicit notifications.
                this.RaisePropertyChanged(nameof(TitleViewBackgroundColor));
                this.RaisePropertyChanged(nameof(TitleViewBackgroundImageOpacity));
                this.RaisePropertyChanged(nameof(ViewRow));
                this.RaisePropertyChanged(nameof(ViewRowSpan));
                this.RaisePropertyChanged(nameof(NavigationBackIsAvailable));

                // The tab's enum name is reported as the current screen for tracking.
                TrackingService.SetCurrentScreen<StartPageViewModel>(value.ToString());
            }
        }


        public EPlaylistSubPage SelectedPlaylistSubPage
        {
            get => selectedPlaylistSubPage;
            set => this.RaiseAndSetIfChanged(ref selectedPlaylistSubPage, value);
        }

        public EPodcastSubPage SelectedPodcastSubPage
        {
            get => selectedPodcastSubPage;
            set => this.RaiseAndSetIfChanged(ref selectedPodcastSubPage, value);
        }

        public ENewsSubPage SelectedNewsSubPage
        {
            get => selectedNewsSubPage;
            set => this.RaiseAndSetIfChanged(ref selectedNewsSubPage, value);
        }

        public EMarketingSubPage SelectedMarketingSubPage
        {
            get => selectedMarketingSubPage;
            set => this.RaiseAndSetIfChanged(ref selectedMarketingSubPage, value);
        }

        public EPollSubPage SelectedPollSubPage
        {
            get => selectedPollSubPage;
            set => this.RaiseAndSetIfChanged(ref selectedPollSubPage, value);
        }

        public bool IsNavigationVisible
        {
            get => isNavigationVisible;
            set => this.RaiseAndSetIfChanged(ref isNavigationVisible, value);
        }

        public bool IsPlayerViewVisible
        {
            get => isPlayerViewVisible;
            set => this.RaiseAndSetIfChanged(ref isPlayerViewVisible, value);
        }

        /// <summary>
        /// Push and pop index this dictionary by SelectedNavigationPage, so any replacement needs
        /// an entry for each tab that can hold a pushed view model.
        /// </summary>
        public ConcurrentDictionary<ENavigationPage, ConcurrentStack<(ENavigationPage PreviousPage, IReactiveViewModel ViewModel)>> NavigationStack
        {
            get => navigationStack;
            set => this.RaiseAndSetIfChanged(ref navigationStack, value);
        }

        /// <summary>
        /// This reads the stack of the current page. A page without a stack reports false.
        /// </summary>
        public bool NavigationBackIsAvailable => NavigationStack.TryGetValue(SelectedNavigationPage, out var currentStack) && !currentStack.IsEmpty;

        /// <summary>
        /// Fixed values: the settings and favorites menu entries stay hidden and the clubcard entry
        /// stays shown.
        /// </summary>
        public bool SettingsMenuIsVisible => false;
        public bool ClubcardMenuIsVisible => true;
        public bool FavoritesMenuIsVisible => false;
        #endregion

        #region Commands.
        /// <summary>
        /// Assigned in the constructor; the back command runs the same handler as a
        /// NavigationHelper pop.
        /// </summary>
        public ICommand BackButtonCommand { get; set; }
        public ICommand SettingsButtonCommand { get; set; }
        public ICommand FavoritesButtonCommand { get; set; }
        #endregion

        #region Constructors and destructor.
        /// <summary>
        /// Order matters: services first, then commands and login event handlers, and Initialize
        /// last, because Initialize selects a tab and reads settings and login state through these
        /// services.
        /// </summary>
        public StartPageViewModel()
        {
            // Initialize variables
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService));
            // Resolving IListeningStatisticsService only to discard it creates the service; the
            // comment below states why.
            nowPlayingService = ViewModelLocator.ResolveService<INowPlayingService>();
            settingsService = ViewModelLocator.ResolveService<ISettingsService>();

            // Request the instance of the ListeningStatisticsService so that it gets initialized.
            _ = ViewModelLocator.ResolveService<IListeningStatisticsService>();

            // Commands
            BackButtonCommand = new Command(HandleNavigationPopAction);
            SettingsButtonCommand = new Command(OpenSettings);
            FavoritesButtonCommand = new Command(OpenFavorites);

            // Authorization service
            authorizationService.OnUserLoggedInAsync += AuthorizationService_OnUserLoggedInAsync;
            authorizationService.OnUserLoggedOutAsync += AuthorizationService_OnUserLoggedOutAsync;

            // Selects Channels, shows the one-time quality alert and blocks until the login state
            // is known.
            Initialize();
        }

        /// <summary>
        /// Detaches from the authorization events and the static NavigationHelper events, then
        /// disposes this instance.
        /// </summary>
        ~StartPageViewModel()
        {
            if (authorizationService != null)
            {
                authorizationService.OnUserLoggedInAsync -= AuthorizationService_OnUserLoggedInAsync;
                authorizationService.OnUserLoggedOutAsync -= AuthorizationService_OnUserLoggedOutAsync;
            }

            NavigationHelper.NavigationPushAction -= HandleNavigationPushAction;
            NavigationHelper.NavigationToPageAction -= HandleNavigatonToPageAction;
            NavigationHelper.NavigationPopAction -= HandleNavigationPopAction;
            
            this.Dispose();
        }
        #endregion

        #region Private methods.
        /// <summary>
        /// Builds the per-tab stacks before subscribing to NavigationHelper, so a push that arrives
        /// after subscription finds its stack.
        /// </summary>
        private void Initialize()
        {
            // Initialize navigation
            foreach (var navigationPage in Enum.GetValues(typeof(ENavigationPage)).OfType<ENavigationPage>())
            {
                // None gets no stack, so NavigationBackIsAvailable reports false for it and the
                // pop handler does nothing there.
                if (navigationPage != ENavigationPage.None)
                {
                    NavigationStack[navigationPage] = new ConcurrentStack<(ENavigationPage PreviousPage, IReactiveViewModel ViewModel)>();
                }
            }

            // NavigationHelper raises these static events; from here on this instance handles
            // every push, tab jump and pop.
            NavigationHelper.NavigationPushAction += HandleNavigationPushAction;
            NavigationHelper.NavigationToPageAction += HandleNavigatonToPageAction;
            NavigationHelper.NavigationPopAction += HandleNavigationPopAction;

            // The start shows the channels tab; selecting it loads its view models.
            SelectedNavigationPage = ENavigationPage.Channels;

            // Reset the stream quality once and tell the user that HD quality is available
            if (!settingsService.TryGetSettings(SettingsKey.QualityAlertWasShownKey, out int showedQualityWarningInt) || showedQualityWarningInt != 1)
            {
                settingsService.TrySetSettings(SettingsKey.SelectedStreamQualityKey, EStreamQuality.SD);
                settingsService.TrySetSettings(SettingsKey.QualityAlertWasShownKey, 1);
                DisplayAlertHelper.ShowDisplayAlert(Language.Current.DialogAlert, Language.Current.MessageWarningHDQualityAvailable, Language.Current.DialogOK).ConfigureAwait(false);
            }

            // Check if user is logged in
            IsLoggedIn = authorizationService.IsLoggedInAsync().GetAwaiter().GetResult();
            // IsLoggedIn was set just above by blocking on IsLoggedInAsync with
            // GetAwaiter().GetResult(), so construction waits for that check.
            if (IsLoggedIn)
            {
                // Clubcard state is enabled only for a user logged in at start; the task is given
                // an empty continuation and not awaited.
                ViewModelLocator.ResolveService<IClubcardRESTService>()?.EnableClubcardStateAsync(null).ContinueWith((p) => { });
            }
        }

        /// <summary>
        /// Empties only the selected tab's stack, disposing each popped view model, then resets the
        /// sub-pages. The stack is read with the indexer, so a tab other than None must be
        /// selected.
        /// </summary>
        private void ClearNavigation()
        {
            // The loop checks IsEmpty again after each attempt, so a failed TryPop is simply
            // retried.
            while (!NavigationStack[SelectedNavigationPage].IsEmpty)
            {
                if (NavigationStack[SelectedNavigationPage].TryPop(out var navigationItemRest))
                {
                    navigationItemRest.ViewModel.Dispose();
                }
            }

            // The static flag mirrors the property for code that reads NavigationHelper instead of
            // this view model.
            this.RaisePropertyChanged(nameof(NavigationBackIsAvailable));
            NavigationHelper.NavigationBackAvailable = NavigationBackIsAvailable;

            // Clear sub navigations
            selectedPlaylistSubPage = EPlaylistSubPage.Main;
            SelectedPodcastSubPage = EPodcastSubPage.Main;
            SelectedMarketingSubPage = EMarketingSubPage.Main;
            SelectedNewsSubPage = ENewsSubPage.Main;
        }

        /// <summary>
        /// Example: the Podcasts stack holds album (from Channels) and content (from Podcasts). A
        /// pop disposes content, peeks album and shows it at podcast sub-page 1. The next pop
        /// empties the stack and returns to Channels with podcast sub-page 0 and the album slot
        /// cleared.
        /// </summary>
        private void HandleNavigationPopAction()
        {
            // With None selected or an empty stack nothing is popped, but the back-availability
            // notification below still runs.
            if (NavigationStack.TryGetValue(SelectedNavigationPage, out var currentStack) && currentStack.TryPop(out var navigationItemRemoved))
            {
                navigationItemRemoved.ViewModel.Dispose();
                if (NavigationStack[SelectedNavigationPage].TryPeek(out var navigationItemNext))
                {
                    // The entry stays on the stack; it is only shown again.
                    ShowRelatedView(navigationItemNext.ViewModel);
                }
                else
                {
                    // Go to root page
                    var previousPage = !IsLoggedIn && navigationItemRemoved.PreviousPage == ENavigationPage.Favorites ? ENavigationPage.Channels : navigationItemRemoved.PreviousPage;
                    // The disposed view model is passed only for its type, which picks the
                    // sub-page to reset; the numeric index 0 makes ShowRelatedView null the
                    // matching slot instead of showing it.
                    ShowRelatedView(navigationItemRemoved.ViewModel, previousPage, 0);
                }
            }

            // Raised after every pop attempt, because the stack size or the selected tab may have
            // changed.
            this.RaisePropertyChanged(nameof(NavigationBackIsAvailable));
            NavigationHelper.NavigationBackAvailable = NavigationBackIsAvailable;
        }

        /// <summary>
        /// Changes the tab without touching any stack, so entries pushed on other tabs remain and
        /// back navigation is still possible after returning to them.
        /// </summary>
        private void HandleNavigatonToPageAction(ENavigationPage navigationPage)
        {
            SelectedNavigationPage = navigationPage;
            this.RaisePropertyChanged(nameof(NavigationBackIsAvailable));
            NavigationHelper.NavigationBackAvailable = NavigationBackIsAvailable;
        }

        /// <summary>
        /// Example: on Channels, pushing a PodcastAlbumPageViewModel switches to Podcasts and
        /// pushes (Channels, album) onto the Podcasts stack.
        /// </summary>
        private void HandleNavigationPushAction(IReactiveViewModel viewModel)
        {
            // Captured before ShowRelatedView, which can change the tab.
            var previousNavigationPage = SelectedNavigationPage;
            ShowRelatedView(viewModel);
            // Indexes the tab selected after ShowRelatedView; a view model type it does not
            // recognise leaves the tab unchanged and is pushed on the current tab's stack, which
            // throws KeyNotFoundException when that tab is None.
            NavigationStack[SelectedNavigationPage].Push((previousNavigationPage, viewModel));

            this.RaisePropertyChanged(nameof(NavigationBackIsAvailable));
            NavigationHelper.NavigationBackAvailable = NavigationBackIsAvailable;
        }

        /// <summary>
        /// Dispatches on the runtime type of the view model. A navigationPage of None means the
        /// type's own tab is used. A subPageIndex of -1 shows the view model at its default depth
        /// (1 for lists and albums, 2 for content); any other index is cast to the sub-page enum
        /// and the slot is set to null. Unrecognised types change nothing.
        /// </summary>
        private void ShowRelatedView(IReactiveViewModel viewModel, ENavigationPage navigationPage = ENavigationPage.None, int subPageIndex = -1)
        {
            if (viewModel is PlaylistContentPageViewModel playlistViewModel)
            {
                // The tab is set before the sub-page and the view model, so CheckAndLoadView has
                // already created the tab's own view model.
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Playlists;
                SelectedPlaylistSubPage = (EPlaylistSubPage)(subPageIndex != -1 ? subPageIndex : 1);
                PlaylistContentPageViewModel = subPageIndex != -1 ? null : playlistViewModel;
            }
            else if (viewModel is PodcastAlbumPageViewModel podcastAlbumViewModel)
            {
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Podcasts;
                SelectedPodcastSubPage = (EPodcastSubPage)(subPageIndex != -1 ? subPageIndex : 1);
                PodcastAlbumPageViewModel = subPageIndex != -1 ? null : podcastAlbumViewModel;
            }
            else if (viewModel is PodcastContentPageViewModel podcastContentViewModel)
            {
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Podcasts;
                SelectedPodcastSubPage = (EPodcastSubPage)(subPageIndex != -1 ? subPageIndex : 2);
                PodcastContentPageViewModel = subPageIndex != -1 ? null : podcastContentViewModel;
            }
            else if (viewModel is PostListByCategoryViewModel marketingListByCategoryViewModel && SelectedNavigationPage == ENavigationPage.Marketing)
            {
                // A category opened from the marketing tab is listed on that tab, as its posts are.
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Marketing;
                SelectedMarketingSubPage = (EMarketingSubPage)(subPageIndex != -1 ? subPageIndex : 1);
                MarketingListByCategoryPageViewModel = subPageIndex != -1 ? null : marketingListByCategoryViewModel;
            }
            else if (viewModel is PostListByCategoryViewModel newsListByCategoryViewModel)
            {
                // Any PostListByCategoryViewModel not taken by the marketing branch above lands on
                // News.
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.News;
                SelectedNewsSubPage = (ENewsSubPage)(subPageIndex != -1 ? subPageIndex : 1);
                NewsListByCategoryPageViewModel = subPageIndex != -1 ? null : newsListByCategoryViewModel;
            }
            else if (viewModel is PostContentViewModel postContentViewModel)
            {
                // The same PostContentViewModel type is routed to Marketing or to News depending
                // on IsPromotion, or on the marketing tab that it is opened from.
                if (postContentViewModel.IsPromotion || SelectedNavigationPage == ENavigationPage.Marketing)
                {
                    SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Marketing;
                    SelectedMarketingSubPage = (EMarketingSubPage)(subPageIndex != -1 ? subPageIndex : 2);
                    MarketingContentPageViewModel = subPageIndex != -1 ? null : postContentViewModel;
                }
                else
                {
                    SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.News;
                    SelectedNewsSubPage = (ENewsSubPage)(subPageIndex != -1 ? subPageIndex : 2);
                    NewsContentPageViewModel = subPageIndex != -1 ? null : postContentViewModel;
                }
            }
            else if (viewModel is Poll.PollContentViewModel pollContentViewModel)
            {
                // Poll content uses sub-page 1 by default; no stack entry is needed for the poll
                // list itself.
                SelectedNavigationPage = navigationPage != ENavigationPage.None ? navigationPage : ENavigationPage.Poll;
                SelectedPollSubPage = (EPollSubPage)(subPageIndex != -1 ? subPageIndex : 1);
                PollContentPageViewModel = subPageIndex != -1 ? null : pollContentViewModel;
            }
        }

        /// <summary>
        /// Creates the tab's view model on first visit. Unless radiovision is playing, Playlists,
        /// Podcasts, News, Marketing and Favorites send PlayerStateRequest with false. Settings
        /// pauses radiovision, always sends that message and hides the player. Poll and Clubcard
        /// send nothing.
        /// </summary>
        private void CheckAndLoadView(ENavigationPage navigationPage)
        {
            // No case in the switch changes this value, so IsNavigationVisible is set to true on
            // every call.
            bool navigationVisible = true;
            bool playerVisible = true;

            switch (navigationPage)
            {
                case ENavigationPage.Channels:
                    // Now-playing data is reloaded only when the radios view model already exists,
                    // that is, on a return to Channels.
                    if (RadiosPageViewModel != null)
                    {
                        nowPlayingService.ReloadNowPlayingData();
                    }
                    RadiosPageViewModel = RadiosPageViewModel ?? ViewModelLocator.ResolveService<IRadiosPageViewModel>();

                    if (PlayerPageViewModel == null)
                    {
                        // The player view model is resolved once and kept for every tab.
                        PlayerPageViewModel = ViewModelLocator.ResolveService<PlayerPageViewModel>();
                        // WhenAnyValue emits the current InUse value on subscription, so
                        // OnPlayerInUseChanged runs right away and on every later change.
                        PlayerPageViewModel.WhenAnyValue(pp => pp.InUse).Subscribe(p => OnPlayerInUseChanged(p));
                    }
                    break;
                case ENavigationPage.Playlists:

                    var audioService = ViewModelLocator.ResolveService<IAudioService>();
                    if (!audioService.IsRadiovision)
                    {
                        MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    }

                    PlaylistsPageViewModel = PlaylistsPageViewModel ?? new PlaylistsPageViewModel();
                    break;
                case ENavigationPage.Podcasts:
                    audioService = ViewModelLocator.ResolveService<IAudioService>();
                    if (!audioService.IsRadiovision)
                    {
                        MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    }
                    PodcastPageViewModel = PodcastPageViewModel ?? new PodcastPageViewModel();
                    break;
                case ENavigationPage.News:
                    audioService = ViewModelLocator.ResolveService<IAudioService>();
                    if (!audioService.IsRadiovision)
                    {
                        MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    }
                    NewsPageViewModel = NewsPageViewModel ?? new NewsPageViewModel();
                    break;
                case ENavigationPage.Marketing:
                    audioService = ViewModelLocator.ResolveService<IAudioService>();
                    if (!audioService.IsRadiovision)
                    {
                        MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    }
                    MarketingPageViewModel = MarketingPageViewModel ?? new MarketingPageViewModel();
                    // A marketing content id kept on the radios view model opens the content
                    // sub-page. An existing content view model is kept, so a later id does not
                    // replace it.
                    if (RadiosPageViewModel?.LatestMarketingContentId != null)
                    {
                        SelectedMarketingSubPage = EMarketingSubPage.Content;
                        MarketingContentPageViewModel = MarketingContentPageViewModel ?? new PostContentViewModel(RadiosPageViewModel.LatestMarketingContentId);
                    }
                    break;
                case ENavigationPage.Favorites:
                    audioService = ViewModelLocator.ResolveService<IAudioService>();
                    if (!audioService.IsRadiovision)
                    {
                        MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    }
                    FavoritesPageViewModel = FavoritesPageViewModel ?? new FavoritesPageViewModel();
                    break;
                case ENavigationPage.Settings:
                    audioService = ViewModelLocator.ResolveService<IAudioService>();
                    // Radiovision is paused only on Settings; the other tabs leave radiovision
                    // playback alone.
                    if (audioService.IsRadiovision)
                    {
                        audioService.PauseAsync().ConfigureAwait(false);
                    }
                    MessagingCenter.Send<object, bool>(this, "PlayerStateRequest", false);
                    playerVisible = false;
                    SettingsPageViewModel = SettingsPageViewModel ?? new SettingsPageViewModel();
                    break;
                case ENavigationPage.Poll:
                    PollPageViewModel = PollPageViewModel ?? new PollPageViewModel();
                    break;
                case ENavigationPage.Clubcard:
                    ClubcardPageViewModel = ClubcardPageViewModel ?? new ClubcardPageViewModel();
                    break;
                default:
                    break;
            }

            IsNavigationVisible = navigationVisible;
            // The player shows only when the tab allows it and the player is in use. Example:
            // Settings gives false; Podcasts with InUse true gives true; a missing player view
            // model gives false.
            IsPlayerViewVisible = playerVisible ? PlayerPageViewModel?.InUse ?? false : false;

            this.RaisePropertyChanged(nameof(ViewRowSpan));
        }

        /// <summary>
        /// Called by the InUse subscription; the returned value is not used by Subscribe.
        /// </summary>
        private object OnPlayerInUseChanged(bool inUseValue)
        {
            // Depends on IsNavigationVisible, so the player does not appear while navigation is
            // hidden even when InUse is true.
            IsPlayerViewVisible = inUseValue && IsNavigationVisible;
            this.RaisePropertyChanged(nameof(ViewRowSpan));
            return inUseValue;
        }

        private Task AuthorizationService_OnUserLoggedInAsync()
        {
            IsLoggedIn = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Disposes the favorites view model and clears the slot, so the next Favorites visit
        /// creates a fresh one for the new user.
        /// </summary>
        private Task AuthorizationService_OnUserLoggedOutAsync()
        {
            IsLoggedIn = false;
            FavoritesPageViewModel?.Dispose();
            FavoritesPageViewModel = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Selecting the tab through the property runs CheckAndLoadView, which pauses radiovision
        /// and hides the player.
        /// </summary>
        private void OpenSettings()
        {
            SelectedNavigationPage = ENavigationPage.Settings;
        }

        /// <summary>
        /// Opens the tab directly; the favorites stack keeps any entries pushed on it earlier.
        /// </summary>
        private void OpenFavorites()
        {
            SelectedNavigationPage = ENavigationPage.Favorites;
        }
        #endregion
    }
}
