/*
 * Declares layout values for the radios page as bindable properties: four margins, two row
 * heights, a banner width, height and margin, and a fixed banner margin. Each public property is a
 * thin wrapper over GetValue and SetValue on its matching static BindableProperty field, so the
 * value lives in the bindable property store. Values set there can be read by XAML bindings,
 * styles and code alike.
 */
using Common.ViewModels.Playlist;
using Common.ViewModels.Podcast;
using WeldeLor.ViewModels.Radios;
using ReactiveUI;
using Splat;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadiosPage
    {
        /// <summary>
        /// The getter casts the stored object back to Thickness, which holds only because the field
        /// registers this property with typeof(Thickness); a changed registered type would make
        /// this cast throw.
        /// </summary>
        public Thickness CoverMargin { get => (Thickness)GetValue(CoverMarginProperty); set => SetValue(CoverMarginProperty, value); }

        public Thickness LogoCarouselMargin { get => (Thickness)GetValue(LogoCarouselMarginProperty); set => SetValue(LogoCarouselMarginProperty, value); }

        /// <summary>
        /// GridLength values, so a row can be sized as Auto, absolute or star.
        /// </summary>
        public GridLength CoverRowHeight { get => (GridLength)GetValue(CoverRowHeightProperty); set => SetValue(CoverRowHeightProperty, value); }

        public GridLength NowPlayingRowHeight { get => (GridLength)GetValue(NowPlayingRowHeightProperty); set => SetValue(NowPlayingRowHeightProperty, value); }

        public Thickness NowPlayingMargin { get => (Thickness)GetValue(NowPlayingMarginProperty); set => SetValue(NowPlayingMarginProperty, value); }

        /// <summary>
        /// Plain doubles with no default given, so both banner sizes read as 0.0 until something
        /// sets them.
        /// </summary>
        public double BannerWidth { get => (double)GetValue(BannerWidthProperty); set => SetValue(BannerWidthProperty, value); }

        public double BannerHeight { get => (double)GetValue(BannerHeightProperty); set => SetValue(BannerHeightProperty, value); }

        public Thickness BannerMargin { get => (Thickness)GetValue(BannerMarginProperty); set => SetValue(BannerMarginProperty, value); }

        public Thickness FixedBannerMargin { get => (Thickness)GetValue(FixedBannerMarginProperty); set => SetValue(FixedBannerMarginProperty, value); }

        /// <summary>
        /// The nameof argument keeps the registered name equal to the wrapper's name, which XAML
        /// needs to resolve the property by name; with no default argument the value starts as
        /// default(Thickness), all sides zero.
        /// </summary>
        public static readonly BindableProperty CoverMarginProperty =
            BindableProperty.Create(
                nameof(CoverMargin),
                typeof(Thickness),
                typeof(RadiosPage));

        public static readonly BindableProperty LogoCarouselMarginProperty =
            BindableProperty.Create(
                nameof(LogoCarouselMargin),
                typeof(Thickness),
                typeof(RadiosPage));

        /// <summary>
        /// Defaults to GridLength.Auto, so the row sizes to its content until a value is set.
        /// </summary>
        public static readonly BindableProperty CoverRowHeightProperty =
            BindableProperty.Create(
                nameof(CoverRowHeight),
                typeof(GridLength),
                typeof(RadiosPage),
                GridLength.Auto);

        public static readonly BindableProperty NowPlayingRowHeightProperty =
            BindableProperty.Create(
                nameof(NowPlayingRowHeight),
                typeof(GridLength),
                typeof(RadiosPage),
                GridLength.Auto);

        public static readonly BindableProperty NowPlayingMarginProperty =
            BindableProperty.Create(
                nameof(NowPlayingMargin),
                typeof(Thickness),
                typeof(RadiosPage));

        public static readonly BindableProperty BannerWidthProperty =
            BindableProperty.Create(
                nameof(BannerWidth),
                typeof(double),
                typeof(RadiosPage));

        public static readonly BindableProperty BannerHeightProperty =
            BindableProperty.Create(
                nameof(BannerHeight),
                typeof(double),
                typeof(RadiosPage));

        public static readonly BindableProperty BannerMarginProperty =
            BindableProperty.Create(
                nameof(BannerMargin),
                typeof(Thickness),
                typeof(RadiosPage));

        /// <summary>
        /// Like the other margins, it starts at zero thickness.
        /// </summary>
        public static readonly BindableProperty FixedBannerMarginProperty =
            BindableProperty.Create(
                nameof(FixedBannerMargin),
                typeof(Thickness),
                typeof(RadiosPage));
    }
}
