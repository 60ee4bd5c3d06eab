using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfRotator.XForms;
using WeldeLor.Views;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.OnBoarding;
using WeldeLor.Views.Radios;
using WeldeLor.Host;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>Job 1: the app's start, as the phone creates App again and again.</summary>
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
            var skipped = station.Start();
            PlaylistTests.Click(Station.OnMain(() => ((OnBoardingAnimationPage)Station.Shown(skipped)).FindByName<SfButton>("skipButton")));
            Station.WaitFor(() => Station.Shown(skipped) is StartPage, "the start page after Skip");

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
                    Station.WaitFor(() => (radios.BindingContext as RadiosPageViewModel)?.RadioItems?.Count > 0, "the channels");
                    Assert.Equal(new[] { "Radio One", "Radio Two" }, ((RadiosPageViewModel)radios.BindingContext).RadioItems.Select(r => r.Name));
                    Station.WaitFor(() => Program.Describe(page).Contains("Tour dates announced"), "the latest news on the channels tab");
                }
            }
            Assert.Equal(new[] { "OnBoardingAnimationPage", "StartPage", "StartPage", "AuthenticationPage" }, shown);
        }
    }
}
