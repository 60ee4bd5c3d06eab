using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.OnBoarding
{
    /// <summary>
    /// One onboarding slide (the rotator's RotatorView): the OnBoardingItemModel it is bound to
    /// gives its picture, header and text.
    /// </summary>
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughItemPage : ContentView
    {
        public WalkthroughItemPage()
        {
            InitializeComponent();
        }
    }
}
