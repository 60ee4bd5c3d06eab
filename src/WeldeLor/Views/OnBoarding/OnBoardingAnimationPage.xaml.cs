/*
 * Onboarding page that logs itself as the current screen to Firebase Analytics and, while visible,
 * extends its layout under the status and navigation bars through the window manager service,
 * switching back to normal screen settings when it disappears.
 */
using Plugin.FirebaseAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.OnBoarding;

[XamlCompilation(XamlCompilationOptions.Compile)]
[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
public partial class OnBoardingAnimationPage : ContentPage
{
	public OnBoardingAnimationPage()
	{
		this.InitializeComponent();
	}

    protected override void OnAppearing()
    {
        CrossFirebaseAnalytics.Current.SetCurrentScreen(Title, nameof(OnBoardingAnimationPage));
        DependencyService.Get<Interfaces.Views.IWindowManager>().ExtendScreenToUseStatusAndNavigationBar();
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Undoes the extension made in OnAppearing, so pages shown after this one get the normal
        // screen settings.
        DependencyService.Get<Interfaces.Views.IWindowManager>().UseNormalScreenSettings();
    }
}
