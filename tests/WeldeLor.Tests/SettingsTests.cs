/*
 * Drives the settings page of an app started through the shared Station fixture and checks what
 * the page does with the stream quality, the legal links and the feedback mail. OpenSettings
 * switches the start page's tab and waits for the quality list, and each test goes on from there.
 * A quality change is checked in three ways: by counting the HD traffic alerts caught from
 * MessagingCenter, by reading the saved value back from the settings service, and by the stream
 * address a channel then requests.
 */
using System.Linq;
using Common.Constants;
using Common.Enumerators.Settings;
using Syncfusion.XForms.ComboBox;
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Settings;
using WeldeLor.Views.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The settings page's stream quality, links and feedback mail.</summary>
    [Collection("app")]
    public class SettingsTests
    {
        /// <summary>
        /// xUnit hands every test class in the "app" collection the same fixture instance, so all
        /// these tests share one server and one app state.
        /// </summary>
        readonly Station station;

        public SettingsTests(Station station) => this.station = station;

        /// <summary>
        /// Finds the SettingsPage among the logical children of the page shown now. It then waits
        /// until the view model has its four options and a selection, and fails the test if that
        /// takes longer than WaitFor's ten seconds.
        /// </summary>
        static (SettingsPage Page, SettingsPageViewModel ViewModel) OpenSettings(StartPageViewModel start)
        {
            Station.OpenTab(start, ENavigationPage.Settings);
            var page = Station.Find<SettingsPage>(Station.Shown(Application.Current));
            var settings = (SettingsPageViewModel)page.BindingContext;
            Station.WaitFor(() => settings.StreamQualityOptions?.Count == 4 && settings.SelectedStreamQuality != null, "the quality options");
            return (page, settings);
        }

        [Fact]
        public void TheChosenStreamQualityIsSavedAndPlayed()
        {
            var (_, radios) = RadioTests.OpenChannels(station, EStreamQuality.Normal);
            var start = (StartPageViewModel)Station.Shown(Application.Current).BindingContext;
            var (page, settings) = OpenSettings(start);
            Assert.Equal(new[] { EStreamQuality.Mobile, EStreamQuality.SD, EStreamQuality.Normal, EStreamQuality.HD }, settings.StreamQualityOptions.Select(o => o.Key));

            var combo = Station.Find<SfComboBox>(page);
            // From another choice (the settings page lives on between the tests' starts).
            Station.OnMain(() => combo.SelectedItem = settings.StreamQualityOptions.Single(o => o.Key == EStreamQuality.Normal));
            // Exactly one HD warning is expected, even though start pages from earlier starts are
            // still alive.
            Assert.Equal(1, HdWarnings(() => Station.OnMain(() => combo.SelectedItem = settings.StreamQualityOptions.Single(o => o.Key == EStreamQuality.HD))));
            Assert.Equal(EStreamQuality.HD, settings.SelectedStreamQuality.Key);
            // TryGetSettings must find the key, and its out value then names the saved quality.
            Assert.True(ViewModelLocator.ResolveService<ISettingsService>().TryGetSettings(SettingsKey.SelectedStreamQualityKey, out EStreamQuality saved));
            Assert.Equal(EStreamQuality.HD, saved);

            // The settings page made later (as on the next start) shows the saved quality; the channel plays it.
            var later = Station.OnMain(() => new SettingsPageViewModel());
            // A view model built after the change must come up with HD, which it can only get from
            // the saved settings, not from this combo box.
            Station.WaitFor(() => later.SelectedStreamQuality?.Key == EStreamQuality.HD, "the saved quality");
            Station.OpenTab(start, ENavigationPage.Channels);
            // Play is toggled through the channels view model obtained at the start of the test,
            // with Radio One as the parameter.
            Station.Execute(radios.TogglePlayCommand, radios.RadioItems.Single(r => r.Name == "Radio One"));
            RadioTests.WaitForStream("https://stream.example.com/one/hd.aac");
        }

        /// <summary>How many times a page warns of HD's traffic while the action runs; the start pages of the tests'
        /// earlier starts are still alive, and only the newest one shows alerts.</summary>
        static int HdWarnings(System.Action action)
        {
            // The handler changes count from inside the MessagingCenter callback. The fresh object
            // is the subscriber key, so the unsubscribe below removes only this subscription.
            var count = 0;
            var subscriber = new object();
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(subscriber, Page.AlertSignalName,
                (page, alert) => { if (alert.Message == Language.Current.MessageWarningHighNetworkTraffic) count++; });
            // The extra call through the main thread gives work that the action posted there a
            // turn before unsubscribing. The finally block unsubscribes even when the action
            // throws, so alerts from later tests are not counted here.
            try { action(); Station.OnMain(() => 0); }
            finally { MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(subscriber, Page.AlertSignalName); }
            return count;
        }

        [Fact]
        public void OpeningSettingsWithHdSavedShowsNoWarning()
        {
            var start = station.StartOnStartPage();
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(SettingsKey.SelectedStreamQualityKey, EStreamQuality.HD);
            // HD is saved and the start page's settings view model is cleared before the tab
            // opens, so the page first appears with HD already chosen. The expected count of 0
            // shows that displaying a saved HD raises no alert.
            Station.OnMain(() => start.SettingsPageViewModel = null);
            Assert.Equal(0, HdWarnings(() => Assert.Equal(EStreamQuality.HD, OpenSettings(start).ViewModel.SelectedStreamQuality.Key)));
        }

        [Fact]
        public void TheLinksAndTheFeedbackMailOpenOnTheDevice()
        {
            var (page, _) = OpenSettings(station.StartOnStartPage());
            // Collects the buttons by their text. The casts expect the page content to be a
            // ScrollView holding a StackLayout, and ToDictionary throws if two buttons share one
            // text.
            var buttons = Station.OnMain(() => ((IElementController)((StackLayout)((ScrollView)page.Content).Content)).LogicalChildren.OfType<Button>().ToDictionary(b => b.Text));
            foreach (var name in new[] { "Terms and conditions", "Privacy policy", "Cookie policy", "Contact us", "Report a problem" })
                Station.OnMain(() => { buttons[name].SendClicked(); return true; });

            foreach (var url in new[] { ConstantsSystem.termsAndConditionsUrl, ConstantsSystem.privacyPolicyUrl, ConstantsSystem.cookiePolicyUrl, ConstantsSystem.contactUrl })
                Station.WaitFor(() => DeviceRequests.Made.Contains($"[Browser] open {url} (SystemPreferred)"), url);
            // Only the start of the mail request is matched, so only the address and subject are
            // checked and the rest of the entry may vary.
            Station.WaitFor(() => DeviceRequests.Made.Any(m => m.StartsWith($"[Email] to={ConstantsSystem.feedbackEmailAddress} subject=\"{Language.Current.SettingsFeedbackMailSubject}\"")), "the feedback mail");
        }
    }
}
