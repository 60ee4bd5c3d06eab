/*
 * Serves as the app's main page and shows alerts, prompts and option sheets raised anywhere
 * through DisplayAlertHelper's static events. Only the newest constructed page stays subscribed,
 * because each constructor detaches the previous page's handlers. The page hides itself while
 * picture-in-picture is active and recomputes the player view height when its width changes. While
 * it is shown, it extends the window into the status and navigation bars and sizes the banner row
 * from the sticky banner.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI.XamForms;

using WeldeLor.ViewModels;
using WeldeLor.Interfaces.Views;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Helpers;
using WeldeLor.ViewModels.General;
using Plugin.FirebaseAnalytics;

namespace WeldeLor.Views
{
    [XamlFilePath("Views\\StartPage.xaml")]
    public partial class StartPage : ReactiveContentPage<StartPageViewModel>
    {
        /// <summary>
        /// Every constructor overwrites this, so it always holds the Navigation of the most
        /// recently constructed page.
        /// </summary>
        public static INavigation StartPageNavigation;

        /// <summary>
        /// Remembers which instance currently holds the static subscriptions, so the next
        /// constructor can remove them.
        /// </summary>
        static StartPage subscribedPage;

        /// <summary>
        /// Starts at 0, so the first positive width always triggers a recompute.
        /// </summary>
        double lastAllocatedWidth;

        public StartPage()
        {
            StartPageNavigation = Navigation;

            // Alerts, prompts and option sheets raised anywhere through DisplayAlertHelper are
            // shown on this page. The handlers are static events, so the previously constructed
            // page's handlers are removed here before this instance subscribes.
            if (subscribedPage != null)
            {
                DisplayAlertHelper.DisplayAlert -= subscribedPage.OnDisplayAlert;
                DisplayAlertHelper.DisplayPrompt -= subscribedPage.OnDisplayPrompt;
                DisplayAlertHelper.DisplayOptionsPrompt -= subscribedPage.OnDisplayOptionsPrompt;
                DependencyService.Get<IPiPHelper>().OnPictureInPictureStateChanging -= subscribedPage.PiPHelper_OnPictureInPictureStateChanging;
            }
            subscribedPage = this;

            DisplayAlertHelper.DisplayAlert += OnDisplayAlert;
            DisplayAlertHelper.DisplayPrompt += OnDisplayPrompt;
            DisplayAlertHelper.DisplayOptionsPrompt += OnDisplayOptionsPrompt;

            DependencyService.Get<IPiPHelper>().OnPictureInPictureStateChanging += PiPHelper_OnPictureInPictureStateChanging;

            InitializeComponent();
        }

        ~StartPage()
        {
            DisplayAlertHelper.DisplayAlert -= OnDisplayAlert;
            DisplayAlertHelper.DisplayPrompt -= OnDisplayPrompt;
            DisplayAlertHelper.DisplayOptionsPrompt -= OnDisplayOptionsPrompt;

            DependencyService.Get<IPiPHelper>().OnPictureInPictureStateChanging -= PiPHelper_OnPictureInPictureStateChanging;
        }

        void PiPHelper_OnPictureInPictureStateChanging(bool isPiPActive)
        {
            // Hides the whole page while picture-in-picture is active and shows it again when it
            // ends.
            this.IsVisible = !isPiPActive;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The last allocated width is kept, so the player height is recomputed only
            // when a positive width actually changes, such as on rotation, and not on repeated
            // allocations of the same width.
            if (width > 0 && lastAllocatedWidth != width)
            {
                lastAllocatedWidth = width;
                ViewModelLocator.ResolveService<PlayerPageViewModel>()?.SetupPlayerViewHeight();
            }
        }

        protected override void OnAppearing()
        {
            // Reports the screen to Firebase Analytics, with the page Title as the screen name and
            // the view model name as the screen class.
            CrossFirebaseAnalytics.Current.SetCurrentScreen(Title, nameof(StartPageViewModel));
            DependencyService.Get<IWindowManager>().ExtendScreenToUseStatusAndNavigationBar();
            // Added here and removed in OnDisappearing, so banner changes resize the row only
            // while the page is shown.
            bannerSticky.PropertyChanged += BannerSticky_PropertyChanged;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<IWindowManager>().UseNormalScreenSettings();
            bannerSticky.PropertyChanged -= BannerSticky_PropertyChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            // When a back step is available, the helper's pop action runs and returning true marks
            // the press as handled. Otherwise the base page decides.
            if (Common.Helpers.NavigationHelper.NavigationBackAvailable)
            {
                Common.Helpers.NavigationHelper.NavigationPopAction?.Invoke();
                return true;
            }

            return base.OnBackButtonPressed();
        }

        protected async Task OnDisplayAlert(string title, string message, string buttonContent)
        {
            await DisplayAlert(title, message, buttonContent);
        }

        protected async Task<bool> OnDisplayPrompt(string title, string message, string okContent, string cancelContent)
        {
            // Yields true when the okContent button is chosen and false for cancelContent.
            return await DisplayAlert(title, message, okContent, cancelContent);
        }

        protected async Task<string> OnDisplayOptionsPrompt(string title, string cancelContent, string destructionContent, FlowDirection flowDirection, params string[] buttons)
        {
          // Yields the text of the chosen button, which can be the cancel or destruction text.
          return await DisplayActionSheet(title, cancelContent, destructionContent, flowDirection, buttons);
        }

        private void BannerSticky_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A visible banner whose HeightRequest is 0 or less leaves the row height unchanged.
            if (bannerSticky.HeightRequest > 0 && bannerSticky.IsVisible)
            {
              // Adds 30 on Android and 40 elsewhere. For example, a 50 high banner on Android
              // gives an 80 high row.
              double rowHeight = bannerSticky.HeightRequest + ((Device.RuntimePlatform == Device.Android) ? 30 : 40);
              BannerRow.Height = new GridLength(rowHeight);
            }
            else if (!bannerSticky.IsVisible)
            {
              // A hidden banner collapses the row to 1 rather than 0.
              BannerRow.Height = new GridLength(1);
            }
        }
    }
}
