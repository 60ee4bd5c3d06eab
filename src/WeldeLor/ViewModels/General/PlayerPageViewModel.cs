using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.ViewModels.General;
using Common.ViewModels.Radios;
using MediaManager.Player;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.General
{
    /// <summary>
    /// Now Player page view model.
    /// </summary>
	[Preserve(AllMembers = true)]
	public class PlayerPageViewModel : Common.Models.General.ReactiveViewModelBase
	{
        private readonly IAudioService audioService;
        private readonly INowPlayingService nowPlayingService;

        private bool isSliderDragInProgress = false;

        /// <summary>
        /// Gets the player navigation view height.
        /// </summary>
        public double PlayerNavigationViewHeight => UIGlobal.NavigationViewHeight;

        /// <summary>
        /// Gets the player navigation margin.
        /// </summary>
        public Thickness? PlayerNavigationMargin => new Thickness(0, 0, 0, UIGlobal.NavigationBarHeight);

        private Guid mediaId;
        /// <summary>
        /// Gets the ID of the audio file.
        /// </summary>
		public Guid MediaId
        {
            get => this.mediaId;
            set => this.RaiseAndSetIfChanged(ref this.mediaId, value);
        }

        private string mediaName;
        /// <summary>
        /// Gets the name of the audio file.
        /// </summary>
		public string MediaName
        {
            get => this.mediaName;
            set => this.RaiseAndSetIfChanged(ref this.mediaName, value);
        }

        /// <summary>
        /// Gets if player expand button is visible.
        /// </summary>
        public bool CanPlayerExpand => !this.IsLive;

        private bool isPlayerExpanded;
		/// <summary>
        /// Gets or sets if player is expanded.
        /// </summary>
		public bool IsPlayerExpanded
        {
            get => this.isPlayerExpanded;
            set
            {
                // Collapsing the player while radiovision is playing stops playback, because the
                // video cannot keep running in the collapsed view.
                if (!value && this.audioService.IsRadiovision && this.IsPlaying)
                {
                    this.audioService.StopAsync().ConfigureAwait(false);
                }

                // The height is recalculated before the change notification, so bound views see
                // the new size together with the expanded state.
                this.SetupPlayerViewHeight();

                this.RaiseAndSetIfChanged(ref this.isPlayerExpanded, value);
            }
        }

        private int playerViewIndex;
        /// <summary>
        /// Gets or sets player view content index.
        /// </summary>
        public int PlayerViewIndex
        {
            get => this.playerViewIndex;
            set => this.RaiseAndSetIfChanged(ref this.playerViewIndex, value);
        }

        private bool inUse;
        /// <summary>
        /// Gets if the player is being used.
        /// </summary>
        public bool InUse
        {
            get => this.inUse;
            set => this.RaiseAndSetIfChanged(ref this.inUse, value);
        }

        private bool isPlayerControlsEnabled;
        /// <summary>
        /// Gets if player controls are enabled.
        /// </summary>
        public bool IsPlayerControlsEnabled
        {
            get => this.isPlayerControlsEnabled;
            set => this.RaiseAndSetIfChanged(ref this.isPlayerControlsEnabled, value);
        }

        private bool isPlaylist;
		/// <summary>
        /// Gets if the player is being used for playlist.
        /// </summary>
        public bool IsPlaylist
        {
            get => this.isPlaylist;
            set => this.RaiseAndSetIfChanged(ref this.isPlaylist, value);
        }

        private bool isLive;
		/// <summary>
        /// Gets if the player is being used for run-time streaming content.
        /// </summary>
		public bool IsLive
        {
            get => this.isLive;
            set
            {
                this.RaiseAndSetIfChanged(ref this.isLive, value);
                // CanPlayerExpand depends on IsLive, so it is raised here as well.
                this.RaisePropertyChanged(nameof(this.CanPlayerExpand));
            }
        }

        private string coverArtUrl = string.Empty;
        /// <summary>
        /// Gets or sets the cover art URL.
        /// </summary>
        public string CoverArtUrl
        {
            get => this.coverArtUrl;
            set => this.RaiseAndSetIfChanged(ref this.coverArtUrl, value);
        }

        private string artist;
        /// <summary>
        /// Gets the artist name.
        /// </summary>
		public string Artist
        {
            get => this.artist;
            set => this.RaiseAndSetIfChanged(ref this.artist, value);
        }

        private string title;
        /// <summary>
        /// Gets the track title.
        /// </summary>
		public string Title
        {
            get => this.title;
            set => this.RaiseAndSetIfChanged(ref this.title, value);
        }

        /// <summary>
        /// Gets the position reamining.
        /// </summary>
        public TimeSpan Remaining => this.Length - this.Position;

        private TimeSpan position;
        /// <summary>
        /// Gets the position.
        /// </summary>
		public TimeSpan Position
        {
            get => this.position;
            set
            {
                this.RaiseAndSetIfChanged(ref this.position, value);
                // The derived values PositionValue and Remaining are raised with Position so the
                // slider and countdown stay in step.
                this.RaisePropertyChanged(nameof(this.PositionValue));
                this.RaisePropertyChanged(nameof(this.Remaining));
            }
        }

        private TimeSpan length;
        /// <summary>
        /// Gets the length.
        /// </summary>
		public TimeSpan Length
        {
            get => this.length;
            set
            {
                this.RaiseAndSetIfChanged(ref this.length, value);
                this.RaisePropertyChanged(nameof(this.LengthValue));
                this.RaisePropertyChanged(nameof(this.Remaining));
            }
        }

        /// <summary>
        /// Gets the position value.
        /// </summary>
        public double PositionValue
        {
            get => this.Position.TotalSeconds;
            // Slider setter; during a drag this only moves Position, and the seek is sent when the
            // drag completes.
            set => this.Position = TimeSpan.FromSeconds(value);
        }

        /// <summary>
        /// Gets the length value of the track (in seconds) with minimum value of 1 second.
        /// </summary>
        public double LengthValue => Math.Max(1, this.Length.TotalSeconds);

        private bool isPlaying;
        /// <summary>
        /// Gets if player is currently playing.
        /// </summary>
        public bool IsPlaying
        {
            get => this.isPlaying;
            set => this.RaiseAndSetIfChanged(ref this.isPlaying, value);
        }

        private bool isBuffering;
        /// <summary>
        /// Gets if the player is currently buffering audio stream.
        /// </summary>
        public bool IsBuffering
        {
            get => this.isBuffering;
            set => this.RaiseAndSetIfChanged(ref this.isBuffering, value);
        }

        /// <summary>
        /// Transport commands are created in the constructor so they exist before the page binds to
        /// them.
        /// </summary>
        public IAsyncCommand TogglePlayCommand { get; set; }

        public IAsyncCommand PreviousCommand { get; set; }

        public IAsyncCommand NextCommand { get; set; }

        public IAsyncCommand BackwardCommand { get; set; }

        public IAsyncCommand ForwardCommand { get; set; }

        public Command<bool> OpenOrClosePlayerCommand { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IAsyncCommand"/> used when the user tries to drag the position bar for forward/backward seek.
        /// </summary>
        public IAsyncCommand PositionDragStartedCommand { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IAsyncCommand"/> used when the user completes to drag the position bar for forward/backward seek.
        /// </summary>
        public IAsyncCommand PositionDragCompletedCommand { get; set; }

        private double playerViewHeight;
        public double PlayerViewHeight
        {
            get => this.playerViewHeight;
            set => this.RaiseAndSetIfChanged(ref this.playerViewHeight, value);
        }

        public PlayerPageViewModel()
		{
            this.TogglePlayCommand = new AsyncCommand(this.TogglePlayAsync);
            this.PreviousCommand = new AsyncCommand(this.PreviousAsync);
            this.NextCommand = new AsyncCommand(this.NextAsync);
            this.BackwardCommand = new AsyncCommand(this.BackwardAsync);
            this.ForwardCommand = new AsyncCommand(this.ForwardAsync);
            this.OpenOrClosePlayerCommand = new Command<bool>(this.OpenOrClosePlayer);
            this.PositionDragStartedCommand = new AsyncCommand(this.PositionDragStartedAsync);
            this.PositionDragCompletedCommand = new AsyncCommand(this.PositionDragCompletedAsync);

            this.audioService = ViewModelLocator.ResolveService<IAudioService>();
            this.nowPlayingService = ViewModelLocator.ResolveService<INowPlayingService>();

            this.audioService.MediaChanged += this.OnTrackChangedAsync;
            this.audioService.StateChanged += this.OnStateChangedAsync;
            this.audioService.PositionChanged += this.OnPositionChangedAsync;
            this.nowPlayingService.OnNowPlayingChangedAsync += this.OnNowPlayingChangedAsync;

            // Requests arriving on this channel are ignored while radiovision is active, unlike
            // direct command calls.
            MessagingCenter.Subscribe<object, bool>(this, "PlayerStateRequest", this.OpenOrClosePlayer);
        }

        ~PlayerPageViewModel()
        {
            // Event handlers hold a reference to this instance, so while subscribed the services
            // keep it alive and this finalizer cannot run.
            if (this.audioService != null)
            {
                this.audioService.MediaChanged -= OnTrackChangedAsync;
                this.audioService.StateChanged -= this.OnStateChangedAsync;
                this.audioService.PositionChanged -= this.OnPositionChangedAsync;
                this.nowPlayingService.OnNowPlayingChangedAsync -= this.OnNowPlayingChangedAsync;
            }

            MessagingCenter.Unsubscribe<object, bool>(this, "PlayerStateRequest");

            this.Dispose();
        }

        /// <summary>
        /// Handles on toggle play click event.
        /// </summary>
        /// <returns>Task.</returns>
        private async Task TogglePlayAsync()
        {
            if (this.IsPlaying)
            {
                await this.audioService.PauseAsync();
            }
            else
            {
                await this.audioService.PlayAsync();
            }
        }

        private async Task PreviousAsync()
        {
            // Skipping and seeking only act while playing or buffering; when paused they are
            // ignored.
            if (this.IsPlaying)
            {
                await this.audioService.PreviousAsync();
            }
        }

        private async Task NextAsync()
        {
            if (this.IsPlaying)
            {
                await this.audioService.NextAsync();
            }
        }

        private async Task BackwardAsync()
        {
            if (this.IsPlaying)
            {
                await this.audioService.BackwardAsync(TimeSpan.FromSeconds(10));
            }
        }

        private async Task ForwardAsync()
        {
            if (this.IsPlaying)
            {
                await this.audioService.ForwardAsync(TimeSpan.FromSeconds(10));
            }
        }

        private async Task PositionDragStartedAsync()
        {
            this.isSliderDragInProgress = true;

            await Task.CompletedTask;
        }

        private async Task PositionDragCompletedAsync()
        {
            this.isSliderDragInProgress = false;

            // Seeks to the position left by the slider drag; if playback is paused the drag
            // position is kept but no seek is sent.
            await this.SeekAsync(this.Position);
        }

        private async Task SeekAsync(TimeSpan position)
        {
            if (this.IsPlaying)
            {
                this.Position = position;
                await this.audioService.SeekAsync(position);
            }
        }

        private void OpenOrClosePlayer(object sender, bool desiredState)
        {
            // Prevent open/close player action if radiovision is playing
            if (!this.audioService.IsRadiovision)
            {
                this.IsPlayerExpanded = desiredState;
            }
        }

        /// <summary>
        /// The command path bypasses the radiovision guard that the message handler applies.
        /// </summary>
        private void OpenOrClosePlayer(bool desiredState) => this.IsPlayerExpanded = desiredState;

        public void SetupPlayerViewHeight()
        {
            if (Application.Current?.MainPage == null)
            {
                return;
            }

            if (this.IsLive)
            {
                this.PlayerViewIndex = 1;
                // Live video is sized to a 16:9 frame from the page width, e.g. width 360 gives
                // 360 / 1920 * 1080 = 202.5, rounded to 202.
                this.PlayerViewHeight = Math.Round((Application.Current.MainPage.Width / 1920) * 1080, 0);
                return;
            }

            this.PlayerViewIndex = 0;
            // Non-live content uses view index 0 and fills the whole page height.
            this.PlayerViewHeight = Application.Current.MainPage.Height;
        }

        /// <summary>
        /// On track changed handler.
        /// </summary>
        /// <param name="mediaItem">Media track.</param>
        /// <returns>Task.</returns>
        private Task OnTrackChangedAsync(MediaItemViewModel mediaItem)
        {
            if (mediaItem != null)
            {
                this.InUse = true;
                this.IsPlaylist = this.audioService.IsPlaylist;
                // Live streams cannot be sought or skipped, so the controls are disabled for them.
                this.IsPlayerControlsEnabled = !mediaItem.IsLive;
                this.IsLive = mediaItem.IsLive;

                // Metadata is replaced only when the media ID changes, so repeated notifications
                // for the same item do not overwrite newer now-playing data.
                if (mediaItem.Id != this.MediaId)
                {
                    if (this.IsLive)
                    {
                        this.MediaName = mediaItem.Name;
                    }
                    else
                    {
                        // Only live items show a media name; for tracks it is cleared, and Artist
                        // and Title are shown instead.
                        this.MediaName = null;
                    }

                    this.CoverArtUrl = (mediaItem.CoverArtUrl ?? string.Empty);
                    this.Artist = mediaItem.Artist;
                    this.Title = mediaItem.Title;
                }

                // MediaId is assigned after the comparison above, which depends on the previous
                // value.
                this.MediaId = mediaItem.Id;
            }

            return Task.CompletedTask;
        }

        private Task OnNowPlayingChangedAsync(IList<NowPlayingViewModel> nowPlayingItems)
        {
            // Only the entry for the current media with Position 0 (the current track) updates the
            // metadata; a null list is ignored.
            var nowPlayingItem = nowPlayingItems?.FirstOrDefault(nowPlayingItem => nowPlayingItem.RadioId == this.MediaId && nowPlayingItem.Position == 0);

            if (nowPlayingItem != null)
            {
                this.CoverArtUrl = (nowPlayingItem.CoverArtUrl ?? string.Empty);
                this.Artist = nowPlayingItem.Artist;
                this.Title = nowPlayingItem.Title;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// On state changed handler.
        /// </summary>
        /// <param name="state">MediaPlayerState state.</param>
        /// <returns>Task.</returns>
        private async Task OnStateChangedAsync(MediaPlayerState state)
        {
            // Buffering counts as playing, so the toggle button shows pause and the seek and skip
            // guards allow it.
            this.IsPlaying = (state == MediaPlayerState.Buffering || state == MediaPlayerState.Playing);
            this.IsBuffering = (state == MediaPlayerState.Buffering);

            if (this.audioService.IsRadiovision)
            {
                // With radiovision, the player expands when playback starts and collapses when it
                // stops.
                this.IsPlayerExpanded = this.IsPlaying;
            }

            this.RaisePropertyChanged(nameof(this.CanPlayerExpand));

            await Task.CompletedTask;
        }

        /// <summary>
        /// On track position changed handler.
        /// </summary>
        /// <param name="position">Track position relative to now.</param>
        /// <param name="length">Length of the track in seconds.</param>
        /// <returns>Task.</returns>
        private Task OnPositionChangedAsync(TimeSpan position, TimeSpan length)
        {
            // Ignore movements with slider and Streams
            if (!this.isSliderDragInProgress)
            {
                // For live content the position is set to the previous Length, which keeps the bar
                // full; the new length is applied after this.
                this.Position = (this.IsLive) ? this.Length : position;
            }

            this.Length = length;

            return Task.CompletedTask;
        }
    }
}
