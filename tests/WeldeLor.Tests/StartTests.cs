using System.Collections.Generic;
using System.Linq;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.Radios;
using WeldeLor.Host;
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
            station.ClearPhone();
            var shown = new List<string>();
            for (var i = 0; i < 4; i++)
            {
                var app = station.Start();
                var page = Station.Shown(app);
                shown.Add(page.GetType().Name);
                if (i == 1)
                {
                    var radios = Station.Find<RadiosPage>(page);
                    Station.WaitFor(() => (radios.BindingContext as RadiosPageViewModel)?.RadioItems?.Count > 0, "the channels");
                    Assert.Equal(new[] { "Radio One", "Radio Two" }, ((RadiosPageViewModel)radios.BindingContext).RadioItems.Select(r => r.Name));
                    Station.WaitFor(() => Program.Describe(page).Contains("Tour dates announced"), "the latest news on the channels tab");
                }
            }
            Assert.Equal(new[] { "OnBoardingPage", "StartPage", "StartPage", "AuthenticationPage" }, shown);
        }
    }
}
