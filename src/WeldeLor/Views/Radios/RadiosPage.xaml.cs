/*
 * Code-behind for the radios view: it sizes and places the cover, the now-playing row and the
 * banners from the allocated size, and keeps a main carousel and a logo carousel moving together.
 * OnSizeAllocated recomputes the bindable layout properties on every size change, choosing phone,
 * tablet portrait or tablet landscape values. Initialize, run once from the constructor, scales
 * the logo carousel's pan, move size and swipe threshold against the main one. Scroll and
 * interaction handlers then keep the two carousels aligned, stop swiping once the page scrolls,
 * and drive the start page's title background opacity.
 */
using WeldeLor.Constants;
using WeldeLor.Controls;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Views;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Radios;
using PanCardView;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
        /// <summary>
        /// Each layout property below defaults to zero and only changes when OnSizeAllocated runs
        /// with a positive width, so a page that has not been laid out yet has no cover, banner or
        /// now-playing space.
        /// </summary>
        public static readonly BindableProperty CoverMarginProperty = BindableProperty.Create(
            nameof(CoverMargin),
            typeof(Thickness),
            typeof(RadiosPage),
            new Thickness(0));

        public Thickness CoverMargin
        {
            get => (Thickness)GetValue(CoverMarginProperty);
            set => SetValue(CoverMarginProperty, value);
        }

        public static readonly BindableProperty LogoCarouselMarginProperty = BindableProperty.Create(
            nameof(LogoCarouselMargin),
            typeof(Thickness),
            typeof(RadiosPage),
            new Thickness(0));

        public Thickness LogoCarouselMargin
        {
            get => (Thickness)GetValue(LogoCarouselMarginProperty);
            set => SetValue(LogoCarouselMarginProperty, value);
        }

        public static readonly BindableProperty CoverRowHeightProperty = BindableProperty.Create(
            nameof(CoverRowHeight),
            typeof(GridLength),
            typeof(RadiosPage),
            new GridLength(0));

        public GridLength CoverRowHeight
        {
            get => (GridLength)GetValue(CoverRowHeightProperty);
            set => SetValue(CoverRowHeightProperty, value);
        }

        public static readonly BindableProperty NowPlayingRowHeightProperty = BindableProperty.Create(
            nameof(NowPlayingRowHeight),
            typeof(GridLength),
            typeof(RadiosPage),
            new GridLength(0));

        public GridLength NowPlayingRowHeight
        {
            get => (GridLength)GetValue(NowPlayingRowHeightProperty);
            set => SetValue(NowPlayingRowHeightProperty, value);
        }

        public static readonly BindableProperty NowPlayingMarginProperty = BindableProperty.Create(
            nameof(NowPlayingMargin),
            typeof(Thickness),
            typeof(RadiosPage),
            new Thickness(0));

        public Thickness NowPlayingMargin
        {
            get => (Thickness)GetValue(NowPlayingMarginProperty);
            set => SetValue(NowPlayingMarginProperty, value);
        }

        public static readonly BindableProperty BannerWidthProperty = BindableProperty.Create(
            nameof(BannerWidth),
            typeof(double),
            typeof(RadiosPage),
            (double)0);

        public double BannerWidth
        {
            get => (double)GetValue(BannerWidthProperty);
            set => SetValue(BannerWidthProperty, value);
        }

        public static readonly BindableProperty BannerHeightProperty = BindableProperty.Create(
            nameof(BannerHeight),
            typeof(double),
            typeof(RadiosPage),
            (double)0);

        public double BannerHeight
        {
            get => (double)GetValue(BannerHeightProperty);
            set => SetValue(BannerHeightProperty, value);
        }

        public static readonly BindableProperty BannerMarginProperty = BindableProperty.Create(
            nameof(BannerMargin),
            typeof(Thickness),
            typeof(RadiosPage),
            new Thickness(0));

        public Thickness BannerMargin
        {
            get => (Thickness)GetValue(BannerMarginProperty);
            set => SetValue(BannerMarginProperty, value);
        }

        public static readonly BindableProperty FixedBannerMarginProperty = BindableProperty.Create(
            nameof(FixedBannerMargin),
            typeof(Thickness),
            typeof(RadiosPage),
            new Thickness(0));

        public Thickness FixedBannerMargin
        {
            get => (Thickness)GetValue(FixedBannerMarginProperty);
            set => SetValue(FixedBannerMarginProperty, value);
        }

        /// <summary>
        /// The widths cancel, so for any non-zero width this is 1 / (1 - PositionShiftPercentage);
        /// a shift of 0.5 gives 2. A zero width gives 0/0, which is NaN.
        /// </summary>
        private double PanMultiplier => LogoCarousel.Width / (LogoCarousel.Width * (1 - LogoCarousel.PositionShiftPercentage));

        public RadiosPage() : base()
        {
            InitializeComponent();

            // All three lists share one handler, which only acts on Android.
            FeaturedStories.Loaded += ListView_Loaded;
            LatestPlaylists.Loaded += ListView_Loaded;
            LatestPodcasts.Loaded += ListView_Loaded;

            // Runs after InitializeComponent because it reads and sets properties on the carousels
            // created there.
            Initialize();
        }

        ~RadiosPage()
        {
            // Null checks guard the case where the named lists were never assigned.
            if (FeaturedStories != null) FeaturedStories.Loaded -= ListView_Loaded;
            if (LatestPlaylists != null) LatestPlaylists.Loaded -= ListView_Loaded;
            if (LatestPodcasts != null) LatestPodcasts.Loaded -= ListView_Loaded;
        }

        void Initialize()
        {
            // The main carousel gets the inverse factor and the logo carousel the factor itself.
            // With a factor of 2, the main pan multiplier is 0.5 and the logo one is 2.
            MainCarousel.PanMultiplier = 1 / PanMultiplier;
            LogoCarousel.PanMultiplier = PanMultiplier;

            MainCarousel.MoveSizePercentage = 0.2;
            // Both values are divided by the same factor. A factor of 2 gives the logo carousel a
            // move size of 0.1 and a swipe threshold of 8.5, against 0.2 and 17 on the main
            // carousel.
            LogoCarousel.MoveSizePercentage = MainCarousel.MoveSizePercentage / PanMultiplier;

            MainCarousel.SwipeThresholdDistance = 17;
            LogoCarousel.SwipeThresholdDistance = MainCarousel.SwipeThresholdDistance / PanMultiplier;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The logo carousel always sits below the title view, whatever the idiom or
            // orientation.
            LogoCarouselMargin = new Thickness(0, UIGlobal.TitleViewHeight, 0, 0);

            if (Device.Idiom != TargetIdiom.Phone)
            {
                // Tablet portrait. The cover is a square width - 360 wide, clamped at zero, and
                // centred. A width of 768 gives coverHeight 408 and side margins 384 - 204 = 180.
                // The now-playing row is (768 + 20) / 4 - 55 = 142. The banner height follows the
                // width less its 48-pixel margins on each side, rounded up.
                if (height > width && width > 0)
                {
                    // Portrait
                    double coverHeight = Math.Max(0, width - 360);
                    double coverMargin = width / 2 - coverHeight / 2;

                    CoverRowHeight = new GridLength(coverHeight + UIGlobal.TitleViewHeight + 85);
                    CoverMargin = new Thickness(coverMargin, 85 + UIGlobal.TitleViewHeight, coverMargin, 5);
                    NowPlayingRowHeight = new GridLength(Math.Max(0, ((width + 20) / 4) - 55));
                    NowPlayingMargin = new Thickness(144, 0);
                    BannerWidth = width;
                    BannerHeight = Math.Ceiling((BannerWidth - 96) * 0.2742960944595822);
                    BannerMargin = new Thickness(48, 0);
                    FixedBannerMargin = new Thickness(48, 0);
                }
                else if(width > 0)
                {
                    // Horizontal
                    int coverHeight = 330;
                    // coverHeight is an int, so coverHeight / 2 is integer division. It is exact
                    // for 330, giving margins of width / 2 - 165, for example 347 at a width of
                    // 1024.
                    double coverMargin = width / 2 - coverHeight / 2;

                    CoverRowHeight = new GridLength(coverHeight + UIGlobal.TitleViewHeight + 85);
                    CoverMargin = new Thickness(coverMargin, 85 + UIGlobal.TitleViewHeight, coverMargin, 5);
                    // This uses integer division, so (330 + 85) / 4 gives 103, not 103.75.
                    NowPlayingRowHeight = new GridLength((coverHeight + 85) / 4);
                    NowPlayingMargin = new Thickness(coverMargin, 0);
                    // In landscape the banner is as wide as the cover and shares its side margins,
                    // so the two line up in one column.
                    BannerWidth = coverHeight;
                    BannerHeight = Math.Ceiling((BannerWidth) * 0.2742960944595822);
                    BannerMargin = new Thickness(coverMargin, 0);
                    FixedBannerMargin = new Thickness(coverMargin, 0);
                }
            }
            else if (width > 0)
            {
                // On a phone the cover row is the full width plus the title view. At a width of
                // 375 the now-playing row is (375 + 45) / 4 = 105, and the banner height is
                // computed from 375 - 40, between edge paddings of 20.
                int edgePadding = 20;
                CoverMargin = new Thickness(40, 85 + UIGlobal.TitleViewHeight, 40, 5);
                CoverRowHeight = new GridLength(width + UIGlobal.TitleViewHeight);
                NowPlayingRowHeight = new GridLength((width + 45) / 4);
                NowPlayingMargin = new Thickness(edgePadding, 0);
                BannerWidth = width;
                BannerHeight = Math.Ceiling((BannerWidth - (edgePadding * 2)) * 0.2742960944595822);
                BannerMargin = new Thickness(edgePadding, 16, edgePadding, 0);
                FixedBannerMargin = new Thickness(edgePadding, 16, edgePadding, 32);
            }
        }

        async void Carousel_UserInteracted(CardsView view, PanCardView.EventArgs.UserInteractedEventArgs args)
        {
            // Only a finished gesture resyncs the carousels. The 500 ms delay lets the main
            // carousel's index settle before the logo carousel copies it.
            if (args.Status == PanCardView.Enums.UserInteractionStatus.Ended)
            {
                await Task.Delay(500);
                if(MainCarousel.SelectedIndex != LogoCarousel.SelectedIndex)
                {
                    LogoCarousel.SelectedIndex = MainCarousel.SelectedIndex;                    
                }
            }
        }

        void ScrollViewRadios_Scrolled(object sender, ScrolledEventArgs e)
        {
            bool enabled = true;
            double buffer = 7.5;
            // On iOS the threshold is moved up by the status bar height, so it can sit below zero.
            // Elsewhere it is a plain 7.5.
            double scrollBuffer = Device.RuntimePlatform == Device.iOS ? -WeldeLor.Constants.UIGlobal.StatusBarHeight + buffer : buffer;

            if (ScrollViewRadios.ScrollY > scrollBuffer)
            {
                // A synthetic Completed pan with zero offsets ends any drag in progress on both
                // carousels before user interaction is turned off.
                PanUpdatedEventArgs args = new PanUpdatedEventArgs(GestureStatus.Completed, 0, 0, 0);
                MainCarousel.OnPanUpdated(args);
                LogoCarousel.OnPanUpdated(args);
                enabled = false;
            }

            // Interaction is turned back on as soon as the scroll position returns to the
            // threshold or above it.
            MainCarousel.IsUserInteractionEnabled = enabled;
            LogoCarousel.IsUserInteractionEnabled = enabled;

            // The start page view model is resolved again on every scroll event. Opacity rises
            // linearly over the first 100 units of scroll, so ScrollY 50 gives 0.5, and it is
            // capped at 1.
            var viewModel = ViewModelLocator.ResolveService<StartPageViewModel>();
            if (viewModel != null) 
                viewModel.TitleViewBackgroundImageOpacity = Math.Min(1, ScrollViewRadios.ScrollY / 100);
        }

        void ListView_Loaded(object sender, Syncfusion.ListView.XForms.ListViewLoadedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // This hands each loaded list to the Android service so nested scrolling can be
                // enabled on a list that sits inside the scroll view. The sender must be an
                // SfListView, or the cast throws.
                DependencyService.Get<IDependencyServiceListView>().SetNestedScrollingEnabled((Syncfusion.ListView.XForms.SfListView)sender);
            }
        }
    }
}
