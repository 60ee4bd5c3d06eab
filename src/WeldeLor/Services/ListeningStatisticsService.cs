/*
 * Reports listening time for live streams to the listening-statistics REST service while the
 * player is playing. Audio service events maintain two pieces of shared state: the media-change
 * handler builds or clears the Statistic request, and the position and state handlers set
 * IsPlaying. A timer ticks first after 10 seconds and then every 60 seconds. Each tick that finds
 * live media playing stops the timer, checks the login, sends the request if logged in, and then
 * restarts the 60-second schedule.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.ListeningStatistics;
using Common.Enumerators.Settings;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels;
using Common.Models.Requests;
using MediaManager.Player;

namespace WeldeLor.Services
{
    public class ListeningStatisticsService : IListeningStatisticsService
    {
        #region Fields

        readonly IAudioService audioService;
        readonly IAuthorizationService authorizationService;
        readonly IListeningStatistcsRESTService listeningStatistcsRESTService;

        /// <summary>
        /// The timer is created in the constructor, so reporting starts as soon as the service
        /// exists.
        /// </summary>
        readonly Timer tmrUpdateStatistics;
        readonly TimeSpan _startDelay = TimeSpan.FromSeconds(10);
        readonly TimeSpan _interval = TimeSpan.FromSeconds(60);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets if the player is playing
        /// </summary>
        bool IsPlaying
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Listening Statistic
        /// </summary>
        UpdateListeningStatisticRequest Statistic
        {
            get;
            set;
        }

        #endregion

        #region Ctor

        public ListeningStatisticsService(
            IAudioService audioService,
            IAuthorizationService authorizationService,
            IListeningStatistcsRESTService listeningStatistcsRESTService)
        {
            // Each dependency is required; a null argument throws before any event is attached.
            this.audioService                   = audioService                  ?? throw new ArgumentNullException(nameof(audioService));
            this.authorizationService           = authorizationService          ?? throw new ArgumentNullException(nameof(authorizationService));
            this.listeningStatistcsRESTService  = listeningStatistcsRESTService ?? throw new ArgumentNullException(nameof(listeningStatistcsRESTService));

            this.audioService.MediaChanged += this.AudioService_OnMediaChanged;
            this.audioService.PositionChanged += this.AudioService_OnPositionChanged;
            this.audioService.StateChanged += this.AudioService_OnStateChanged;
                        
            // The first tick comes after _startDelay (10 s), then one every _interval (60 s) until
            // a tick pauses and reschedules it.
            this.tmrUpdateStatistics = new Timer(this.tmrUpdateStatistics_Tick, 
                                                 null,
                                                 this._startDelay,
                                                 this._interval);
        }

        /// <summary>
        /// Detaches the audio events and stops the timer when the object is finalized.
        /// </summary>
        ~ListeningStatisticsService()
        {
            this.audioService.MediaChanged -= this.AudioService_OnMediaChanged;
            this.audioService.PositionChanged -= this.AudioService_OnPositionChanged;
            this.audioService.StateChanged -= this.AudioService_OnStateChanged;

            this.tmrUpdateStatistics.Dispose();
        }

        #endregion

        #region AudioService - Event Handler

        private Task AudioService_OnMediaChanged(Common.ViewModels.General.MediaItemViewModel media)
        {
            // A null media leaves the previous Statistic in place.
            if (media == null)
            {
                return Task.CompletedTask;
            }

            // Only live media sets the statistic. Non-live media clears it, so nothing is sent
            // while it plays.
            if (media.IsLive)
            {
                this.Statistic = new UpdateListeningStatisticRequest();
                this.Statistic.Source = ListeningStatisticsSourceType.App;

                // HLS streams are reported as Radiovision, and every other stream type as Radio.
                switch (media.Type)
                {
                    case EStreamType.HLS:
                        this.Statistic.ContentType = ListeningStatisticsContentType.Radiovision;
                        break;

                    default:
                        this.Statistic.ContentType = ListeningStatisticsContentType.Radio;
                        break;
                }

                this.Statistic.ContentId = media.Id;
            }
            else
            {
                this.Statistic = null;
            }
            
            return Task.CompletedTask;
        }

        private Task AudioService_OnPositionChanged(TimeSpan position, TimeSpan duration)
        {
            // Any position update counts as playing, even if no Playing state event arrived.
            this.IsPlaying = true;

            return Task.CompletedTask;
        }

        private Task AudioService_OnStateChanged(MediaPlayerState state)
        {
            // Any state other than Playing sets IsPlaying to false, which stops uploads on later
            // ticks.
            if (state == MediaPlayerState.Playing)
            {
                this.IsPlaying = true;
            }
            else
            {
                this.IsPlaying = false;
            }
            return Task.CompletedTask;
        }

        #endregion

        #region TimerEvent - Event Handler

        private void tmrUpdateStatistics_Tick(object state)
        {
            // Reads Statistic once, so the rest of this tick uses the same request even if a media
            // change replaces the property meanwhile.
            var statistic = this.Statistic;
            if (this.IsPlaying == false || statistic == null)
            {
                return;
            }

            // Stops the timer so a slow login check or upload cannot overlap with the next tick.
            this.tmrUpdateStatistics.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            this.authorizationService.IsLoggedInAsync().ContinueWith((loginTask) =>
            {
                // On a faulted or cancelled check, or when not logged in, the upload is skipped
                // and the next tick is scheduled 60 s later.
                if (loginTask.Exception != null || loginTask.IsCanceled || loginTask.Result == false)
                {
                    this.tmrUpdateStatistics.Change(this._interval, this._interval);
                    return;
                }

                // The timer restarts only after the upload task finishes, whatever its outcome.
                // The gap between uploads is therefore 60 s plus the request time.
                this.listeningStatistcsRESTService.UpdateListeningStatisticAsync(statistic).ContinueWith((task) =>
                {
                    this.tmrUpdateStatistics.Change(this._interval, this._interval);
                });
            });
        }

        #endregion
    }
}
