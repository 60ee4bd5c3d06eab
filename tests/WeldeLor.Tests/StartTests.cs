/*
 * Starts the app again and again on the shared Station, as a phone would, and checks what each
 * start shows. It also checks how the tab bar follows the start page's view model and how the
 * channels page picks its first channel. The startup test clears the saved phone data so that
 * starts are counted from the first one, records the type name of each shown page, and steps
 * through the walkthrough on the first start. Taps and commands are raised on the main thread
 * through Station helpers, and results that arrive later are awaited with WaitFor.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Sharpnado.Tabs;
using Syncfusion.SfRotator.XForms;
using WeldeLor.Views;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.OnBoarding;
using WeldeLor.Views.Radios;
using WeldeLor.Host;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The app's start, as the phone creates App again and again.</summary>
    [Collection("app")]
    public class StartTests
    {
        readonly Station station;

        public StartTests(Station station) => this.station = station;

        [Fact]
        public void FirstStartOnboardsLaterStartsShowTheChannelsAndEveryThirdAsksToLogIn()
        {
            // The walkthrough's Skip leads to the start page.
            station.ClearPhone();
            // The first start after clearing shows the walkthrough, and its Skip must lead
            // straight to the start page.
            var skipped = station.Start();
            PlaylistTests.Click(Station.OnMain(() => ((OnBoardingAnimationPage)Station.Shown(skipped)).FindByName<SfButton>("skipButton")));
            Station.WaitFor(() => Station.Shown(skipped) is StartPage, "the start page after Skip");

            // The data is cleared again so the four starts below count from the first, as the
            // expected names show: the walkthrough, two start pages, then the login page on the
            // fourth.
            station.ClearPhone();
            var shown = new List<string>();
            for (var i = 0; i < 4; i++)
            {
                var app = station.Start();
                var page = Station.Shown(app);
                shown.Add(page.GetType().Name);
                if (i == 0)
                {
                    // Next moves through the four slides, and on the last one shows the onboarding page.
                    var rotator = Station.Find<SfRotator>(page);
                    var next = Station.OnMain(() => page.FindByName<SfButton>("NextButtonText"));
                    Assert.Contains(Common.Constants.Language.Current.OnBoardingWelcomeTitle, Program.Describe(page));
                    // Three clicks of Next move the rotator from slide 0 to indexes 1, 2 and 3.
                    // The fourth click, below, leaves the last slide for the onboarding page.
                    for (var slide = 1; slide < 4; slide++)
                    {
                        PlaylistTests.Click(next);
                        Assert.Equal(slide, Station.OnMain(() => rotator.SelectedIndex));
                    }
                    Assert.Contains(Common.Constants.Language.Current.OnBoardingLetsStartTitle, Program.Describe(page));
                    PlaylistTests.Click(next);
                    Station.WaitFor(() => Station.Shown(app) is OnBoardingPage, "the onboarding page after the last slide");
                }
                if (i == 1)
                {
                    var radios = Station.Find<RadiosPage>(page);
                    // The channels load after the page is shown, so their names are read only once
                    // at least one item has arrived.
                    Station.WaitFor(() => (radios.BindingContext as RadiosPageViewModel)?.RadioItems?.Count > 0, "the channels");
                    Assert.Equal(new[] { "Radio One", "Radio Two" }, ((RadiosPageViewModel)radios.BindingContext).RadioItems.Select(r => r.Name));
                    // The news headline may show up later than the channels, so it is awaited as
                    // well.
                    Station.WaitFor(() => Program.Describe(page).Contains("Tour dates announced"), "the latest news on the channels tab");
                }
            }
            Assert.Equal(new[] { "OnBoardingAnimationPage", "StartPage", "StartPage", "AuthenticationPage" }, shown);
        }

        /// <summary>A tap on the tab bar's tab.</summary>
        static void TapTab(TabHostView bar, ENavigationPage tab) =>
            Station.OnMain(() => { bar.Tabs[(int)tab].GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(bar.Tabs[(int)tab]); return 0; });

        [Fact]
        public void TheTabBarShowsTheOpenPageAfterTapsAndHeaderButtons()
        {
            var start = station.StartOnStartPage();
            var page = Station.Shown(Application.Current);
            var bar = Station.Find<TabHostView>(page);
            // TapTab runs the tap on the main thread and returns when it is done, so the view
            // model is checked without waiting. Its index is the enum value, so the enum order
            // must match the order of bar.Tabs.
            TapTab(bar, ENavigationPage.News);
            Assert.Equal(ENavigationPage.News, start.SelectedNavigationPage);
            // The header's gear opens the settings; the bar follows, and its old tab opens the news again.
            PlaylistTests.Click(Station.Find<SfButton>(page, b => b.Command == start.SettingsButtonCommand));
            // Both the view model and the bar's selected index must show Settings.
            Station.WaitFor(() => start.SelectedNavigationPage == ENavigationPage.Settings && bar.SelectedIndex == (int)ENavigationPage.Settings, "the settings in the bar");
            // Tapping News from the settings page must open News again.
            TapTab(bar, ENavigationPage.News);
            Assert.Equal(ENavigationPage.News, start.SelectedNavigationPage);
            // The favourites button is found by its bound command, and only the bar's index is
            // checked afterwards.
            PlaylistTests.Click(Station.Find<SfButton>(page, b => b.Command == start.FavoritesButtonCommand));
            Station.WaitFor(() => bar.SelectedIndex == (int)ENavigationPage.Favorites, "the favourites in the bar");
            TapTab(bar, ENavigationPage.Channels);
            Assert.Equal(ENavigationPage.Channels, start.SelectedNavigationPage);
        }

        [Fact]
        public void TheFirstChannelIsChosenWhicheverOfPageAndDataComesFirst()
        {
            station.StartOnStartPage();
            // The loop runs twice, once with the page built before the channels load and once
            // after they have loaded, so the first channel must be chosen in either order.
            foreach (var pageFirst in new[] { true, false })
            {
                var vm = Station.OnMain(() => new RadiosPageViewModel());
                RadiosPage page = pageFirst ? Station.OnMain(() => new RadiosPage { BindingContext = vm }) : null;
                Station.WaitFor(() => vm.RadioItems?.Count > 0, "the channels");
                if (!pageFirst)
                {
                    // An empty call on the main thread lets work started by the data's arrival run
                    // before the page exists.
                    Station.OnMain(() => 0);
                    page = Station.OnMain(() => new RadiosPage { BindingContext = vm });
                }
                var first = vm.RadioItems[0];
                // Both the view model and the cover flow view must hold the very object at index 0
                // of RadioItems.
                Station.WaitFor(() => vm.SelectedRadio == first && Station.Find<SynchronizedCoverFlowView>(page).SelectedItem == first, "the first channel chosen");
                // Find returns null until the now-playing card exists, hence the null-conditional.
                // The card's binding context must be that same item.
                Station.WaitFor(() => Station.Find<NowPlaylingView>(page)?.BindingContext == first, "its now-playing card");
            }
        }
    }
}
