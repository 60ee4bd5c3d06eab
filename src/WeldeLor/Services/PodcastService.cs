/*
 * Syncs podcast playback positions between the device and a REST service for logged-in users.
 * Reading states broadcasts each position through MessagingCenter and caches it in settings;
 * writing saves the position locally and reports it to the server at most once per sync period.
 */
using Common.Models.Podcast;
using Common.Models.Requests;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public class PodcastService : IPodcastService
    {
        private readonly ISettingsService settingsService;
        private readonly IAuthorizationService authorizationService;
        private readonly IPodcastRESTService podcastRESTService;
        /// <summary>
        /// Minimum gap in milliseconds between position reports to the server.
        /// </summary>
        private int syncPeriod = 20000;
        private CancellationTokenSource cancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Starts at DateTime's default value, so the first report is never throttled.
        /// </summary>
        private DateTime lastReportedPositionTime;

        public PodcastService(ISettingsService settingsService, IAuthorizationService authorizationService, IPodcastRESTService podcastRESTService)
        {
            this.settingsService = settingsService;
            this.authorizationService = authorizationService;
            this.podcastRESTService = podcastRESTService;
        }

        public async Task GetPodcastStatesAsync(List<Guid> podcastIds)
        {
            try
            {
                if (await authorizationService.IsLoggedInAsync())
                {
                    var podcastStates = await podcastRESTService.GetPodcastStatesAsync(new PodcastGetStateRequest() { PodcastIds = podcastIds }, cancellationToken);

                    podcastStates.ForEach(podcastState =>
                    {
                        // Server positions are in seconds; each is converted to a TimeSpan, sent
                        // to listeners and saved under the same per-podcast key that
                        // SetPodcastStateAsync writes.
                        MessagingCenter.Send("AudioService", "AudioPositionChanged", new AudioPositionChangedMessage() { ItemId = podcastState.PodcastId, Position = TimeSpan.FromSeconds(podcastState.Position) });
                        settingsService.TrySetSettings<TimeSpan>($"{SettingsKey.PodcastItemLastPosition}.{podcastState.PodcastId}", TimeSpan.FromSeconds(podcastState.Position));
                    });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"There was an error when getting podcast states. {ex}");
            }
        }

        public async Task SetPodcastStateAsync(Guid? podcastId, TimeSpan position)
        {
            try
            {
                // && short-circuits: a call within 20 seconds of the last report, a null id or a
                // zero position skips even the local save; with a report at t=0 s, a call at t=15
                // s is dropped and one at t=25 s goes on.
                var canSetPosition = lastReportedPositionTime < (DateTime.Now.AddMilliseconds(0 - syncPeriod)) && podcastId != null && position > TimeSpan.Zero && settingsService.TrySetSettings<TimeSpan>($"{SettingsKey.PodcastItemLastPosition}.{podcastId}", position);

                // Login is checked only after the local save, so a position is kept on the device
                // even when nobody is logged in.
                if (canSetPosition) { canSetPosition = await authorizationService.IsLoggedInAsync(); }

                if (canSetPosition)
                {
                    await podcastRESTService.SetPodcastStateAsync(new PodcastSetStateRequest() { PodcastId = podcastId.GetValueOrDefault(), Position = position.TotalSeconds }, cancellationToken);
                    // Set only after the request returns; if it throws, the catch logs and the
                    // next call may report straight away.
                    lastReportedPositionTime = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"There was an error when getting podcast states. {ex}");
            }
        }
    }
}
