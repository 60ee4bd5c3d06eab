/*
 * A banner content view that builds its XAML layout, then takes its view model from the service
 * locator instead of creating one.
 */
using FFImageLoading.Forms;
using ReactiveUI;
using ReactiveUI.XamForms;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Banner;
using WeldeLor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Border;

namespace WeldeLor.Views.Banner
{
    [FFImageLoading.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BannerMainPageUnderRadio : ReactiveContentView<BannerMainPageUnderRadioViewModel>
    {
        public BannerMainPageUnderRadio()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so the XAML bindings built there resolve against the
            // located view model.
            BindingContext = ViewModelLocator.ResolveService<BannerMainPageUnderRadioViewModel>();
        }
    }
}
