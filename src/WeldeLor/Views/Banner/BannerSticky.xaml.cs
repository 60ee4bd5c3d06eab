/*
 * Builds a XAML-defined content view and binds it to a BannerStickyViewModel taken from
 * ViewModelLocator when constructed.
 */
using FFImageLoading;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Banner;
using ReactiveUI.XamForms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Banner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class BannerSticky : ReactiveContentView<BannerStickyViewModel>
    {
        public BannerSticky()
        {
            InitializeComponent();
            // The resolved view model becomes the binding source that the XAML bindings created by
            // InitializeComponent read from.
            BindingContext = ViewModelLocator.ResolveService<BannerStickyViewModel>();
        }
    }
}
