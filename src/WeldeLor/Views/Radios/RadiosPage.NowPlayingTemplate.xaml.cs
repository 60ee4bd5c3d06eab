/*
 * Builds the item template for the radio page's now-playing list. Each created view takes its list
 * item as data context, and reads its sizes, margins and the page's view model from this page
 * through bindings.
 */
using ReactiveUI.XamForms;
using Xamarin.Forms;
using WeldeLor.ViewModels.Radios;

namespace WeldeLor.Views.Radios
{
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
        //-----------------------------------------------------
        // Now playing item template
        //-----------------------------------------------------
        private DataTemplate CreateNowPlayingTemplate()
        {
            // The factory runs for each view the template creates, so every item gets its own view
            // and bindings.
            return new DataTemplate(() =>
            {
                var nowPlayingView = new NowPlaylingView();

                // Binding to this page's BindingContext gives the item view the page-level view
                // model, which its own item context would hide.
                nowPlayingView.SetBinding(NowPlaylingView.ParentBindingContextProperty, new Binding("BindingContext", source: this));
                // "." makes the list item itself the view's data context.
                nowPlayingView.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                // These layout values are read from the page, so a change there reaches every
                // created view.
                nowPlayingView.SetBinding(NowPlaylingView.CoverRowHeightProperty, new Binding("CoverRowHeight", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.NowPlayingRowHeightProperty, new Binding("NowPlayingRowHeight", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.CoverMarginProperty, new Binding("CoverMargin", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.NowPlayingMarginProperty, new Binding("NowPlayingMargin", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.BannerMarginProperty, new Binding("BannerMargin", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.BannerHeightProperty, new Binding("BannerHeight", source: this));
                nowPlayingView.SetBinding(NowPlaylingView.BannerWidthProperty, new Binding("BannerWidth", source: this));
                // The path runs through the page's BindingContext, so the value follows a swap of
                // the view model as well as changes to its RadioIdUnderPlaying.
                nowPlayingView.SetBinding(NowPlaylingView.RadioIdUnderPlayingProperty, new Binding("BindingContext.RadioIdUnderPlaying", source: this));

                return nowPlayingView;
            });
        }
    }
}
