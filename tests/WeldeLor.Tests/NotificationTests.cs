/*
 * Checks push-notification handling through the Firebase plugin. Open builds a notification
 * payload and raises the "opened" event on the plugin. The tests check the subscribed topics, that
 * a news post and a channel open from a notification, and that incomplete or bad payloads leave
 * the start page where it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.FirebasePushNotification;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Views.Radios;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>Push notification topics and what an opened notification opens.</summary>
    [Collection("app")]
    public class NotificationTests
    {
        /// <summary>
        /// The shared "app" fixture.
        /// </summary>
        readonly Station station;

        public NotificationTests(Station station) => this.station = station;

        /// <summary>
        /// The payload always has a topic, a slug and an id; the deep link is added only when
        /// deepLink is true, so a notification without it can be tested.
        /// </summary>
        static void Open(string topic, object id, bool deepLink = true)
        {
            var data = new Dictionary<string, object> { ["Topic"] = topic, ["ContentSlug"] = "slug", ["ContentId"] = id };
            if (deepLink) data["DeepLink"] = "weldelor://content";
            CrossFirebasePushNotification.Current.RaiseNotificationOpened(data);
        }

        [Fact]
        public void TheAppSubscribesToEveryTopicAndAnOpenedNotificationOpensItsContent()
        {
            var start = station.StartOnStartPage();
            // The whole topic list is compared in order.
            Assert.Equal(new[] { "general", "radioitem", "newsbycategory", "newscontent", "podcastalbum", "podcastcontent", "playlistcontent", "promotion", "version" },
                CrossFirebasePushNotification.Current.SubscribedTopics);

            // The topic is written in mixed case here; the wait expects the post to open anyway.
            Open("NewsContent", "42000000-0000-0000-0000-000000000003");
            Station.WaitFor(() => start.SelectedNavigationPage == ENavigationPage.News
                && start.NewsContentPageViewModel?.ItemId == new Guid("42000000-0000-0000-0000-000000000003"), "the post");
            Station.OnMain(() => 0);
            Station.WaitFor(() => Program.Describe(Station.Shown(Application.Current)).Contains("Food, music and games"), "the post shown");
            // Steps back until no back navigation is left, so the channel test starts from the
            // top.
            while (Station.OnMain(() => start.NavigationBackIsAvailable))
                Station.Execute(start.BackButtonCommand);

            Open("radioitem", "10000000-0000-0000-0000-000000000002");
            Station.WaitFor(() => start.SelectedNavigationPage == ENavigationPage.Channels && start.RadiosPageViewModel.SelectedRadio?.Name == "Radio Two", "the channel");
            Station.OnMain(() => 0);
            var carousel = Station.Find<SynchronizedCoverFlowView>(Station.Find<RadiosPage>(Station.Shown(Application.Current)));
            // The view model and the carousel are checked separately, since the carousel must also
            // move to the chosen channel.
            Station.WaitFor(() => carousel.SelectedItem == start.RadiosPageViewModel.SelectedRadio, "the channel shown in the carousel");
        }

        [Fact]
        public void ANotificationWithoutAllItsDataOrWithABadTopicOrIdOpensNothing()
        {
            var start = station.StartOnStartPage();
            const string post = "42000000-0000-0000-0000-000000000004";
            // Five bad payloads in turn: no deep link, an id given as a Guid object and not a
            // string, an id that does not parse, an unknown topic, and an empty id.
            Open("newscontent", post, deepLink: false);
            Open("newscontent", new Guid(post));
            Open("newscontent", "not-a-guid");
            Open("sports", post);
            Open("podcastcontent", Guid.Empty.ToString());
            // A fixed pause, because the check is that nothing opens.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(ENavigationPage.Channels, start.SelectedNavigationPage);
            Assert.NotEqual(new Guid(post), start.NewsContentPageViewModel?.ItemId);
        }
    }
}
