/*
 * Shows the banner news slider by loading its compiled XAML layout and making a
 * BannerNewsSliderViewModel from the service locator its binding context.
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
    public partial class BannerNewsSlider : ReactiveContentView<BannerNewsSliderViewModel>
    {
        public BannerNewsSlider()
        {
            InitializeComponent();
        
            // The view model is resolved from the locator rather than built here, so the XAML
            // bindings read whatever instance the locator supplies.
            BindingContext = ViewModelLocator.ResolveService<BannerNewsSliderViewModel>();
        }
    }
}
