/*
 * Exposes a content view's layout settings and state as CLR properties that read and write
 * Xamarin.Forms bindable property slots instead of fields, so each value can be set from XAML,
 * styles or data bindings and raise change notifications. The constructor builds the visual tree
 * from the XAML markup, which the class attribute compiles at build time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NowPlaylingView : ContentView
    {
        /// <summary>
        /// The getter returns the stored object without a cast, so a value of any type can be
        /// passed through.
        /// </summary>
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        /// <summary>
        /// GridLength lets callers give absolute, star or auto row sizes.
        /// </summary>
        public GridLength CoverRowHeight
        {
            get { return (GridLength)GetValue(CoverRowHeightProperty); }
            set { SetValue(CoverRowHeightProperty, value); }
        }
        public GridLength NowPlayingRowHeight
        {
            get { return (GridLength)GetValue(NowPlayingRowHeightProperty); }
            set { SetValue(NowPlayingRowHeightProperty, value); }
        }
        public Thickness CoverMargin
        {
            get { return (Thickness)GetValue(CoverMarginProperty); }
            set { SetValue(CoverMarginProperty, value); }
        }
        public Thickness NowPlayingMargin
        {
            get { return (Thickness)GetValue(NowPlayingMarginProperty); }
            set { SetValue(NowPlayingMarginProperty, value); }
        }
        public Thickness BannerMargin
        {
            get { return (Thickness)GetValue(BannerMarginProperty); }
            set { SetValue(BannerMarginProperty, value); }
        }
        public double BannerHeight
        {
            get { return (double)GetValue(BannerHeightProperty); }
            set { SetValue(BannerHeightProperty, value); }
        }
        public double BannerWidth
        {
            get { return (double)GetValue(BannerWidthProperty); }
            set { SetValue(BannerWidthProperty, value); }
        }

        /// <summary>
        /// Guid is a value type, so the getter unboxes the stored object back to a Guid.
        /// </summary>
        public Guid RadioIdUnderPlaying
        {
            get { return (Guid)GetValue(RadioIdUnderPlayingProperty); }
            set { SetValue(RadioIdUnderPlayingProperty, value); }
        }

        public NowPlaylingView()
        {
            // Creates the controls declared in the XAML; named elements stay null until this runs,
            // so it must come before any code that uses them.
            InitializeComponent();
        }
    }
}
