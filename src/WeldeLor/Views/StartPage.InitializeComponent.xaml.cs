/*
 * Builds the start page's view tree in code: a root grid with a header, a content switcher, a
 * sticky banner, a tab bar, and a player view laid over the content row. The top-level
 * ViewSwitcher takes its selected index and its grid row and span from the view model. It holds
 * one lazy view or nested switcher per section, and each nested switcher picks a sub-page from its
 * own bound index. Header buttons are bound to view model commands. The tab bar's index is kept in
 * step with SelectedNavigationPage by a two-way binding and by a handler that writes the enum when
 * the two positions differ.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels;
using WeldeLor.Views.Banner;
using WeldeLor.Views.Clubcard;
using WeldeLor.Views.Favorites;
using WeldeLor.Views.General;
using WeldeLor.Views.Playlists;
using WeldeLor.Views.Podcasts;
using WeldeLor.Views.Poll;
using WeldeLor.Views.Radios;
using WeldeLor.Views.Settings;
using ReactiveUI.XamForms;
using Sharpnado.Tabs;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : ReactiveContentPage<StartPageViewModel>
    {
        /// <summary>
        /// Holds the page itself; it is the first thing InitializeComponent assigns.
        /// </summary>
        private ReactiveContentPage<StartPageViewModel> startPage;
        /// <summary>
        /// This instance is the root grid's fourth row definition (row 3, the tab bar), so changing
        /// its Height resizes that row directly.
        /// </summary>
        private RowDefinition BottomBarRowDefinition;
        /// <summary>
        /// This instance is the root grid's third row definition (row 2, the sticky banner); it
        /// starts at auto height.
        /// </summary>
        private RowDefinition BannerRow;
        /// <summary>
        /// Has nine children against the tab bar's eight tabs, so settings at index 8 can only be
        /// reached by setting SelectedNavigationPage, such as through the settings button's
        /// command.
        /// </summary>
        private ViewSwitcher Switcher;
        /// <summary>
        /// Each LazyView gets its view model through a BindingContext binding, so pages stay
        /// unbuilt until their switcher selects them.
        /// </summary>
        private LazyView<RadiosPage> radiosPage;
        private ViewSwitcher PlaylistSwitcher;
        private LazyView<PlaylistsPage> playlistPage;
        private LazyView<PlaylistContentPage> playlistContentPage;
        private ViewSwitcher PodcastSwitcher;
        private LazyView<PodcastsPage> podcastsPage;
        private LazyView<PodcastAlbumPage> podcastsAlbumPage;
        private LazyView<PodcastContentPage> podcastsContentPage;
        private ViewSwitcher NewsSwitcher;
        private LazyView<PostPage> newsPage;
        private LazyView<PostListByCategoryPage> newsListByCategoryPage;
        private LazyView<PostContentPage> newsContentPage;
        private ViewSwitcher MarketingSwitcher;
        private LazyView<PostPage> marketingPage;
        private LazyView<PostListByCategoryPage> marketingListByCategoryPage;
        private LazyView<PostContentPage> marketingContentPage;
        private LazyView<FavoritesPage> favoritesPage;
        private ViewSwitcher PollSwitcher;
        private LazyView<PollPage> pollPage;
        private LazyView<PollContentPage> pollContentPage;
        private LazyView<ClubcardPage> clubcardPage;
        private LazyView<SettingsPage> settingsPage;
        private TitleView titleView;
        private SfButton backButton;
        private SfButton favoritesButton;
        private SfButton settingsButton;
        /// <summary>
        /// When a tap moves the bar, the changed handler writes the new position to the view model
        /// only if it differs from the current value, which keeps the two from feeding each other
        /// endlessly.
        /// </summary>
        private TabHostView TabHost;
        /// <summary>
        /// Root rows run header 0, content 1, banner 2, tab bar 3; the switcher takes its row and
        /// span from the view model so a section can cover the header or banner.
        /// </summary>
        private BannerSticky bannerSticky;
        /// <summary>
        /// Placed in row 1 with the switcher and aligned to the bottom, so it sits over the lower
        /// part of the content rather than taking a row of its own.
        /// </summary>
        private PlayerView playerView;

        /// <summary>
        /// Child order in each switcher is the index contract: SelectedNavigationPage picks radios
        /// 0, playlists 1, podcasts 2, news 3, marketing 4, favourites 5, polls 6, club card 7,
        /// settings 8, so inserting a child shifts every later index.
        /// </summary>
        private void InitializeComponent()
        {
            startPage = this;

            BannerRow = new RowDefinition { Height = GridLength.Auto };
            BottomBarRowDefinition = new RowDefinition { Height = GridLength.Auto };

            Switcher = new ViewSwitcher();
            Switcher.SetBinding(Grid.RowProperty, nameof(StartPageViewModel.ViewRow));
            Switcher.SetBinding(Grid.RowSpanProperty, nameof(StartPageViewModel.ViewRowSpan));
            Switcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedNavigationPage));

            radiosPage = new LazyView<RadiosPage>();
            radiosPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.RadiosPageViewModel));
            Switcher.Children.Add(radiosPage);

            PlaylistSwitcher = new ViewSwitcher();
            PlaylistSwitcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedPlaylistSubPage));
            playlistPage = new LazyView<PlaylistsPage>();
            playlistPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PlaylistsPageViewModel));
            PlaylistSwitcher.Children.Add(playlistPage);
            playlistContentPage = new LazyView<PlaylistContentPage>();
            playlistContentPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PlaylistContentPageViewModel));
            PlaylistSwitcher.Children.Add(playlistContentPage);
            Switcher.Children.Add(PlaylistSwitcher);

            PodcastSwitcher = new ViewSwitcher();
            PodcastSwitcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedPodcastSubPage));
            podcastsPage = new LazyView<PodcastsPage>();
            podcastsPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PodcastPageViewModel));
            PodcastSwitcher.Children.Add(podcastsPage);
            podcastsAlbumPage = new LazyView<PodcastAlbumPage>();
            podcastsAlbumPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PodcastAlbumPageViewModel));
            PodcastSwitcher.Children.Add(podcastsAlbumPage);
            podcastsContentPage = new LazyView<PodcastContentPage>();
            podcastsContentPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PodcastContentPageViewModel));
            PodcastSwitcher.Children.Add(podcastsContentPage);
            Switcher.Children.Add(PodcastSwitcher);

            NewsSwitcher = new ViewSwitcher();
            NewsSwitcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedNewsSubPage));
            newsPage = new LazyView<PostPage>();
            newsPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.NewsPageViewModel));
            NewsSwitcher.Children.Add(newsPage);
            newsListByCategoryPage = new LazyView<PostListByCategoryPage>();
            newsListByCategoryPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.NewsListByCategoryPageViewModel));
            NewsSwitcher.Children.Add(newsListByCategoryPage);
            newsContentPage = new LazyView<PostContentPage>();
            newsContentPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.NewsContentPageViewModel));
            NewsSwitcher.Children.Add(newsContentPage);
            Switcher.Children.Add(NewsSwitcher);

            MarketingSwitcher = new ViewSwitcher();
            MarketingSwitcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedMarketingSubPage));
            marketingPage = new LazyView<PostPage>();
            marketingPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.MarketingPageViewModel));
            MarketingSwitcher.Children.Add(marketingPage);
            marketingListByCategoryPage = new LazyView<PostListByCategoryPage>();
            marketingListByCategoryPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.MarketingListByCategoryPageViewModel));
            MarketingSwitcher.Children.Add(marketingListByCategoryPage);
            marketingContentPage = new LazyView<PostContentPage>();
            marketingContentPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.MarketingContentPageViewModel));
            MarketingSwitcher.Children.Add(marketingContentPage);
            Switcher.Children.Add(MarketingSwitcher);

            favoritesPage = new LazyView<FavoritesPage>();
            favoritesPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.FavoritesPageViewModel));
            Switcher.Children.Add(favoritesPage);

            PollSwitcher = new ViewSwitcher();
            PollSwitcher.SetBinding(ViewSwitcher.SelectedIndexProperty, nameof(StartPageViewModel.SelectedPollSubPage));
            pollPage = new LazyView<PollPage>();
            pollPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PollPageViewModel));
            PollSwitcher.Children.Add(pollPage);
            pollContentPage = new LazyView<PollContentPage>();
            pollContentPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PollContentPageViewModel));
            PollSwitcher.Children.Add(pollContentPage);
            Switcher.Children.Add(PollSwitcher);

            clubcardPage = new LazyView<ClubcardPage>();
            clubcardPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.ClubcardPageViewModel));
            Switcher.Children.Add(clubcardPage);

            settingsPage = new LazyView<SettingsPage>();
            settingsPage.SetBinding(BindingContextProperty, nameof(StartPageViewModel.SettingsPageViewModel));
            Switcher.Children.Add(settingsPage);

            titleView = new TitleView();
            backButton = new SfButton();
            favoritesButton = new SfButton();
            settingsButton = new SfButton();
            backButton.SetBinding(SfButton.CommandProperty, nameof(StartPageViewModel.BackButtonCommand));
            favoritesButton.SetBinding(SfButton.CommandProperty, nameof(StartPageViewModel.FavoritesButtonCommand));
            settingsButton.SetBinding(SfButton.CommandProperty, nameof(StartPageViewModel.SettingsButtonCommand));

            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            header.Children.Add(backButton, 0, 0);
            header.Children.Add(titleView, 1, 0);
            header.Children.Add(favoritesButton, 2, 0);
            header.Children.Add(settingsButton, 3, 0);

            TabHost = new TabHostView();
            // One tab per section in ENavigationPage order (channels 0 ... club card 7); a tap
            // selects that section.
            foreach (var label in new[] { "NavigationRadios", "NavigationPlaylists", "NavigationPodcasts", "NavigationNews",
                "NavigationMarketing", "NavigationFavorites", "NavigationPoll", "NavigationClubcard" })
            {
                var tab = new CustomTabItem();
                tab.SetBinding(CustomTabItem.LabelProperty, new Binding(label, source: Common.Constants.Language.Current));
                TabHost.Tabs.Add(tab);
            }
            // The poll tab takes its name and availability from the server's poll menu.
            TabHost.Tabs[(int)Enumerators.General.ENavigationPage.Poll].SetBinding(CustomTabItem.LabelProperty, "PollNavigationMenu.Name");
            TabHost.Tabs[(int)Enumerators.General.ENavigationPage.Poll].SetBinding(IsVisibleProperty, "PollNavigationMenu.IsAvailable");
            // Two-way: a tap sets the bar's index, which would drop a one-way binding.
            TabHost.SetBinding(TabHostView.SelectedIndexProperty, nameof(StartPageViewModel.SelectedNavigationPage), BindingMode.TwoWay);
            TabHost.SelectedTabIndexChanged += (sender, e) =>
            {
                if (BindingContext is StartPageViewModel viewModel && (int)viewModel.SelectedNavigationPage != e.SelectedPosition)
                    viewModel.SelectedNavigationPage = (Enumerators.General.ENavigationPage)e.SelectedPosition;
            };
            bannerSticky = new BannerSticky();
            playerView = new PlayerView { VerticalOptions = LayoutOptions.End };
            playerView.SetBinding(BindingContextProperty, nameof(StartPageViewModel.PlayerPageViewModel));

            var root = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    BannerRow,
                    BottomBarRowDefinition
                }
            };
            root.Children.Add(Switcher);
            root.Children.Add(header, 0, 0);
            root.Children.Add(TabHost, 0, 3);
            root.Children.Add(bannerSticky, 0, 2);
            root.Children.Add(playerView, 0, 1);

            Content = root;
        }
    }
}
