/*
 * Code-behind that logs the authentication page to Firebase Analytics and switches the window to
 * normal screen settings while the page is shown, then restores the extended full-screen layout
 * when it disappears.
 */
using Plugin.FirebaseAnalytics;
using WeldeLor.Interfaces.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
	/// <summary>
	/// Page with al authentication operations
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AuthenticationPage : ContentPage
	{
		public AuthenticationPage()
		{
			InitializeComponent();
		}

		#region -- Overrided methods --
		protected override void OnAppearing()
		{
			CrossFirebaseAnalytics.Current.SetCurrentScreen(Title, nameof(AuthenticationPage));

			DependencyService.Get<IWindowManager>().UseNormalScreenSettings();
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Reverses the normal screen settings applied in OnAppearing, so content extends under
			// the status and navigation bars again.
			DependencyService.Get<IWindowManager>().ExtendScreenToUseStatusAndNavigationBar();
		}
		#endregion
	}
}
