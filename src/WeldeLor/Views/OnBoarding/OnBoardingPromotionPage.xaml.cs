/*
 * An onboarding page that, when shown, logs itself to Firebase Analytics as the current screen and
 * extends its layout under the status and navigation bars, then restores normal window settings
 * when hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldeLor.Interfaces.Views;
using Plugin.FirebaseAnalytics;

namespace WeldeLor.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingPromotionPage : ContentPage
    {
        public OnBoardingPromotionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            CrossFirebaseAnalytics.Current.SetCurrentScreen(Title, "OnBoardingPromotionPage");

            DependencyService.Get<IWindowManager>().ExtendScreenToUseStatusAndNavigationBar();

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Undoes the extended layout so pages shown afterwards are not drawn under the system
            // bars.
            DependencyService.Get<IWindowManager>().UseNormalScreenSettings();
        }
    }
}
