/*
 * Declares the bindable properties that let a parent page set and read this view's layout (row
 * heights, margins, banner size), pass its own binding context in, and exchange a radio
 * identifier. Every property is registered with two-way binding, so values set on the view also
 * flow back to the bound source.
 */
using System;
using Xamarin.Forms;

namespace WeldeLor.Views.Radios
{
    public partial class NowPlaylingView : global::Xamarin.Forms.ContentView {
        
        /// <summary>
        /// Typed as object with a null default and no callbacks, so any context can be bound
        /// without validation or change handling.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(NowPlaylingView), null, BindingMode.TwoWay, null, null, null, null, null);
       
        /// <summary>
        /// Defaults to GridLength.Auto, so the row sizes to its content until a height is bound.
        /// </summary>
        public static readonly BindableProperty CoverRowHeightProperty = BindableProperty.Create("CoverRowHeight", typeof(GridLength), typeof(NowPlaylingView), GridLength.Auto, BindingMode.TwoWay);

        public static readonly BindableProperty NowPlayingRowHeightProperty = BindableProperty.Create("NowPlayingRowHeight", typeof(GridLength), typeof(NowPlaylingView), GridLength.Auto, BindingMode.TwoWay);

        public static readonly BindableProperty CoverMarginProperty = BindableProperty.Create("CoverMargin", typeof(Thickness), typeof(NowPlaylingView), null, BindingMode.TwoWay);

        public static readonly BindableProperty NowPlayingMarginProperty = BindableProperty.Create("NowPlayingMargin", typeof(Thickness), typeof(NowPlaylingView), null, BindingMode.TwoWay);

        public static readonly BindableProperty BannerMarginProperty = BindableProperty.Create("BannerMargin", typeof(Thickness), typeof(NowPlaylingView), null, BindingMode.TwoWay);

        public static readonly BindableProperty BannerHeightProperty = BindableProperty.Create("BannerHeight", typeof(double), typeof(NowPlaylingView), null, BindingMode.TwoWay);

        public static readonly BindableProperty BannerWidthProperty = BindableProperty.Create("BannerWidth", typeof(double), typeof(NowPlaylingView), null, BindingMode.TwoWay);

        public static readonly BindableProperty RadioIdUnderPlayingProperty = BindableProperty.Create("RadioIdUnderPlaying", typeof(Guid), typeof(NowPlaylingView), null, BindingMode.TwoWay);
    }
}
