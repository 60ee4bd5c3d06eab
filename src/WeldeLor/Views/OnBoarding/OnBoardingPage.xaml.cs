/*
 * Shows the onboarding screen, logging it to Firebase Analytics and extending the page under the
 * status and navigation bars while it is visible, then restoring normal window settings when it
 * leaves.
 */
using WeldeLor.ViewModels.OnBoarding;
using Plugin.MaterialDesignControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebaseAnalytics;
using WeldeLor.Interfaces.Views;

namespace WeldeLor.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class OnBoardingPage : ContentPage
    {
        public OnBoardingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            CrossFirebaseAnalytics.Current.SetCurrentScreen(Title, nameof(OnBoardingPage));
            DependencyService.Get<IWindowManager>().ExtendScreenToUseStatusAndNavigationBar();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Reverses the extension made in OnAppearing, so pages shown after this one get the
            // normal screen settings again.
            DependencyService.Get<IWindowManager>().UseNormalScreenSettings();
        }
    }
}
