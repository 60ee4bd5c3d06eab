/*
 * Drives the listening-statistics service by hand and checks what the server adds up. Reflection
 * takes the service's private timer and its tick handler: the timer is stopped and the handler is
 * invoked, so each Tick() stands for one reporting period. The user's totals are read from the
 * server's store under its Gate lock and compared with baselines taken before playback. Plain
 * audio and radiovision are expected under separate content keys, while pause, logout and a
 * podcast add nothing. The finally block logs out and restarts the timer at sixty seconds, so
 * later tests in the "app" collection get the normal schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Common.Enumerators.Settings;
using MediaManager;
using MediaManager.Player;
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>While audio plays, the listening time is sent and the server sums it.</summary>
    [Collection("app")]
    public class ListeningStatisticsTests
    {
        /// <summary>
        /// The shared fixture of the "app" collection; its Server exposes the store the assertions
        /// read.
        /// </summary>
        readonly Station station;

        public ListeningStatisticsTests(Station station) => this.station = station;

        [Fact]
        public void ListeningTimeIsSentWhilePlayingAndLoggedInAndTheServerSumsIt()
        {
            var (page, radios) = RadioTests.OpenChannels(station, EStreamQuality.HD);
            Station.LogIn();
            var store = station.Server.Services.GetService<ApiServer.Store>();
            var user = store.UserByEmail("demo@example.com");
            // Seconds the server adds for one report; each wait below expects a rise of exactly
            // this much per Tick.
            var period = store.ListeningIntervalSeconds;
            var one = radios.RadioItems.Single(r => r.Name == "Radio One");
            // Both readers lock store.Gate because the server changes the user while the test
            // reads. Of looks up the "type/id" key and gives 0 when the key is absent; for
            // example, type 1 reads "1/<Radio One's id>".
            int Seconds() { lock (store.Gate) return user.ListeningSeconds; }
            int Of(int type) { lock (store.Gate) return user.ListeningByContent.GetValueOrDefault($"{type}/{one.Id}"); }

            // The service's minute timer is held; each Tick() is one of its periods passing.
            var service = ViewModelLocator.ResolveService<IListeningStatisticsService>();
            var timer = (Timer)service.GetType().GetField("tmrUpdateStatistics", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            var tick = service.GetType().GetMethod("tmrUpdateStatistics_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The timer is stopped first so its own callback cannot send an extra period between
            // test steps; the null argument takes the place of the timer's state object.
            void Tick() { timer.Change(Timeout.Infinite, Timeout.Infinite); tick.Invoke(service, new object[] { null }); }
            try
            {
                // Baselines, so time logged by earlier tests does not affect the checks.
                var (total, radio, vision) = (Seconds(), Of(0), Of(1));
                Station.Execute(radios.TogglePlayCommand, one);
                RadioTests.WaitForStream("https://stream.example.com/one/hd.aac");
                Tick();
                // One Tick with the audio stream adds period to the total and to the type 0 key.
                Station.WaitFor(() => Seconds() == total + period && Of(0) == radio + period, "a minute of Radio One");

                Station.Execute(radios.ToggleRadiovisionCommand, one);
                RadioTests.WaitForStream("https://stream.example.com/one/vision/index.m3u8");
                Tick();
                // The second Tick is credited to type 1 (radiovision), and the total is now two
                // periods above the baseline.
                Station.WaitFor(() => Seconds() == total + 2 * period && Of(1) == vision + period, "a minute of radiovision");

                // Nothing is sent while paused, nor while logged out.
                Station.Execute(radios.ToggleRadiovisionCommand, one);
                RadioTests.WaitForStream("https://stream.example.com/one/hd.aac");
                Station.Execute(radios.TogglePlayCommand, one);
                Station.WaitFor(() => CrossMediaManager.Current.State == MediaPlayerState.Paused, "the pause");
                Tick();
                Station.LogOut();
                // Playing again while logged out; the next Tick still must not add anything.
                Station.Execute(radios.TogglePlayCommand, one);
                RadioTests.WaitForStream("https://stream.example.com/one/hd.aac");
                Tick();
                // A fixed pause instead of WaitFor, because the check is that nothing changes; the
                // pause only gives a late report time to arrive.
                Thread.Sleep(500);
                Assert.Equal(total + 2 * period, Seconds());

                // A podcast played after a channel is not counted as the channel.
                Station.LogIn();
                // The podcast follows the channel while logged in, and the total must stay at two
                // periods.
                PodcastTests.PlayFromItsPage((StartPageViewModel)page.BindingContext, "Morning #1");
                Tick();
                Thread.Sleep(500);
                Assert.Equal(total + 2 * period, Seconds());
            }
            finally
            {
                Station.LogOut();
                // Puts the timer back on a sixty-second due time and period.
                timer.Change(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60));
            }
        }
    }
}
