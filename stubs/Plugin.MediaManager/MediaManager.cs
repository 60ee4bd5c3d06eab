// Stand-in for Plugin.MediaManager's CrossMediaManager.Current: a player without sound. Its state
// follows the calls (Play: Loading, Buffering, then Playing a moment later), the position runs with
// the clock while playing, and a timer reports it once a second. A live stream's tags are its item's
// until the host names others (SetStreamMetadata).
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Notifications;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Queue;

namespace MediaManager
{
    /// <summary>
    /// Behind Current one object serves as manager, player, extractor and notification manager,
    /// unlike the real library's separate platform objects. Starting an item, an effective pause
    /// and a stop each bump a generation counter under gate, and the delayed start and the skip
    /// after a failure check it, so work overtaken by a later call does nothing. SetState freezes
    /// the clock whenever the state leaves Playing and runs the ticker only while Playing.
    /// </summary>
    public interface IMediaManager : IDisposable
    {
        IMediaQueue Queue { get; }
        IMediaPlayer MediaPlayer { get; }
        IMediaExtractor Extractor { get; }
        INotificationManager Notification { get; }
        MediaPlayerState State { get; }
        TimeSpan Position { get; }
        TimeSpan Duration { get; }
        TimeSpan StepSizeForward { get; set; }
        TimeSpan StepSizeBackward { get; set; }
        RepeatMode RepeatMode { get; set; }
        ShuffleMode ShuffleMode { get; set; }
        bool ClearQueueOnPlay { get; set; }
        bool AutoPlay { get; set; }
        bool PlayNextOnFailed { get; set; }
        int MaxRetryCount { get; set; }

        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        event EventHandler<MediaItemEventArgs> MediaItemChanged;
        event EventHandler<MediaItemEventArgs> MediaItemFinished;
        event EventHandler<MediaItemFailedEventArgs> MediaItemFailed;
        event EventHandler<MetadataChangedEventArgs> MetadataChanged;

        Task Play();
        Task<IMediaItem> Play(IMediaItem mediaItem);
        Task<bool> PlayQueueItem(int index);
        Task<bool> PlayNext();
        Task<bool> PlayPrevious();
        Task Pause();
        Task Stop();
        Task SeekTo(TimeSpan position);
        Task StepForward();
        Task StepBackward();
    }

    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new MediaManagerImplementation();

        /// <summary>Host hook: the live stream's tags name another artist and title, as a station's stream tells what is on air.</summary>
        public static void SetStreamMetadata(string artist, string title) => ((MediaManagerImplementation)Current).SetStreamMetadata(artist, title);
    }

    public static class MediaManagerExtensions
    {
        public static bool IsPlaying(this IMediaManager mediaManager) =>
            mediaManager.State == MediaPlayerState.Playing || mediaManager.State == MediaPlayerState.Buffering;
    }

    sealed class MediaManagerImplementation : IMediaManager, IMediaPlayer, IMediaExtractor, INotificationManager
    {
        /// <summary>How long an item buffers before it plays.</summary>
        static readonly TimeSpan BufferingTime = TimeSpan.FromMilliseconds(300);

        readonly object gate = new object();
        readonly MediaQueue queue = new MediaQueue();
        readonly Stopwatch clock = new Stopwatch();
        readonly Random random = new Random();
        readonly Timer ticker;
        TimeSpan basePosition;
        MediaPlayerState state = MediaPlayerState.Stopped;
        int generation;

        public MediaManagerImplementation()
        {
            ticker = new Timer(_ => Tick(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public IMediaQueue Queue => queue;
        public IMediaPlayer MediaPlayer => this;
        public IMediaExtractor Extractor => this;
        public INotificationManager Notification => this;
        public MediaPlayerState State => state;
        public TimeSpan StepSizeForward { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan StepSizeBackward { get; set; } = TimeSpan.FromSeconds(10);
        public RepeatMode RepeatMode { get; set; }
        public ShuffleMode ShuffleMode { get; set; }
        public bool ClearQueueOnPlay { get; set; } = true;
        public bool AutoPlay { get; set; } = true;
        public bool PlayNextOnFailed { get; set; }
        /// <summary>
        /// Stored but not read here, so a failed item is never retried, unlike the real manager,
        /// which retries up to this count.
        /// </summary>
        public int MaxRetryCount { get; set; }
        public bool ShowNavigationControls { get; set; } = true;

        public TimeSpan Position
        {
            get
            {
                lock (gate)
                {
                    var position = basePosition + clock.Elapsed;
                    var duration = Duration;
                    return duration > TimeSpan.Zero && position > duration ? duration : position;
                }
            }
        }

        /// <summary>What the current item says; zero (unknown) for a plain URL.</summary>
        public TimeSpan Duration => queue.Current?.Duration ?? TimeSpan.Zero;

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<MediaItemEventArgs> MediaItemChanged;
        public event EventHandler<MediaItemEventArgs> MediaItemFinished;
        public event EventHandler<MediaItemFailedEventArgs> MediaItemFailed;
        public event EventHandler<MetadataChangedEventArgs> MetadataChanged;

        public Task Play()
        {
            if (state == MediaPlayerState.Paused && queue.Current != null)
            {
                lock (gate)
                    clock.Start();
                SetState(MediaPlayerState.Playing);
                return Task.CompletedTask;
            }
            if (queue.Count == 0)
                return Task.CompletedTask;
            return StartItem(queue.CurrentIndex >= 0 ? queue.CurrentIndex : 0);
        }

        public async Task<IMediaItem> Play(IMediaItem mediaItem)
        {
            if (ClearQueueOnPlay && !queue.Contains(mediaItem))
                queue.Clear();
            if (!queue.Contains(mediaItem))
                queue.Add(mediaItem);
            await StartItem(queue.IndexOf(mediaItem));
            return mediaItem;
        }

        public async Task<bool> PlayQueueItem(int index)
        {
            if (index < 0 || index >= queue.Count)
                return false;
            await StartItem(index);
            return true;
        }

        public async Task<bool> PlayNext()
        {
            var next = NextIndex();
            if (next < 0)
                return false;
            await StartItem(next);
            return true;
        }

        public async Task<bool> PlayPrevious()
        {
            var previous = queue.CurrentIndex - 1;
            if (previous < 0 && RepeatMode == RepeatMode.All)
                previous = queue.Count - 1;
            if (previous < 0 || previous >= queue.Count)
            {
                await SeekTo(TimeSpan.Zero);
                return false;
            }
            await StartItem(previous);
            return true;
        }

        public Task Pause()
        {
            if (state == MediaPlayerState.Playing || state == MediaPlayerState.Buffering || state == MediaPlayerState.Loading)
            {
                lock (gate)
                {
                    generation++;
                    Freeze();
                }
                SetState(MediaPlayerState.Paused);
            }
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            lock (gate)
            {
                generation++;
                clock.Reset();
                basePosition = TimeSpan.Zero;
            }
            SetState(MediaPlayerState.Stopped);
            return Task.CompletedTask;
        }

        public Task SeekTo(TimeSpan position)
        {
            if (position < TimeSpan.Zero)
                position = TimeSpan.Zero;
            var duration = Duration;
            if (duration > TimeSpan.Zero && position > duration)
                position = duration;
            lock (gate)
            {
                basePosition = position;
                if (clock.IsRunning)
                    clock.Restart();
                else
                    clock.Reset();
            }
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(position));
            return Task.CompletedTask;
        }

        public Task StepForward() => SeekTo(Position + StepSizeForward);

        public Task StepBackward() => SeekTo(Position - StepSizeBackward);

        /// <summary>
        /// Only marks the item as extracted and hands it back, unlike the real extractor, which
        /// reads metadata from the media itself.
        /// </summary>
        public Task<IMediaItem> UpdateMediaItem(IMediaItem mediaItem)
        {
            if (mediaItem != null)
                mediaItem.IsMetadataExtracted = true;
            return Task.FromResult(mediaItem);
        }

        /// <summary>
        /// Empty here, unlike the real library, which refreshes the platform's media notification.
        /// </summary>
        public void UpdateNotification()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>Makes the item at index current and plays it from the start: Loading, Buffering, then Playing.</summary>
        Task StartItem(int index, int failures = 0)
        {
            IMediaItem item;
            int started;
            lock (gate)
            {
                started = ++generation;
                queue.CurrentIndex = index;
                item = queue.Current;
                clock.Reset();
                basePosition = TimeSpan.Zero;
            }
            Console.WriteLine($"[MediaManager] play {item}");
            MediaItemChanged?.Invoke(this, new MediaItemEventArgs(item));
            SetState(MediaPlayerState.Loading);

            // Playability is judged only by whether MediaUri parses as an absolute URI; nothing is
            // fetched, so an address the real player could not load still reaches Playing here.
            if (!Uri.TryCreate(item?.MediaUri, UriKind.Absolute, out _))
            {
                SetState(MediaPlayerState.Failed);
                MediaItemFailed?.Invoke(this, new MediaItemFailedEventArgs(item, new ArgumentException("No playable address."), $"Cannot play {item?.MediaUri}"));
                if (PlayNextOnFailed && generation == started && failures + 1 < queue.Count && NextIndex() is int next && next >= 0 && next != index)
                    return StartItem(next, failures + 1);
                return Task.CompletedTask;
            }

            SetState(MediaPlayerState.Buffering);
            Task.Delay(BufferingTime).ContinueWith(_ => BeginPlaying(started, item));
            return Task.CompletedTask;
        }

        void BeginPlaying(int started, IMediaItem item)
        {
            lock (gate)
            {
                if (generation != started || state != MediaPlayerState.Buffering)
                    return;
                clock.Start();
            }
            SetState(MediaPlayerState.Playing);
            if (item.IsLive)
                MetadataChanged?.Invoke(this, new MetadataChangedEventArgs(item));
        }

        internal void SetStreamMetadata(string artist, string title)
        {
            var item = queue.Current;
            if (item != null && item.IsLive && state == MediaPlayerState.Playing)
                MetadataChanged?.Invoke(this, new MetadataChangedEventArgs(new MediaItem { Id = item.Id, MediaUri = item.MediaUri, MediaType = item.MediaType, IsLive = true, Artist = artist, Title = title }));
        }

        int NextIndex()
        {
            var count = queue.Count;
            if (count == 0)
                return -1;
            if (ShuffleMode == ShuffleMode.All && count > 1)
            {
                int next;
                do
                    next = random.Next(count);
                while (next == queue.CurrentIndex);
                return next;
            }
            var following = queue.CurrentIndex + 1;
            if (following < count)
                return following;
            return RepeatMode == RepeatMode.All ? 0 : -1;
        }

        void Freeze()
        {
            basePosition += clock.Elapsed;
            clock.Reset();
        }

        void SetState(MediaPlayerState newState)
        {
            lock (gate)
            {
                if (state == newState)
                    return;
                state = newState;
                if (newState != MediaPlayerState.Playing)
                    Freeze();
                ticker.Change(newState == MediaPlayerState.Playing ? 1000 : Timeout.Infinite, newState == MediaPlayerState.Playing ? 1000 : Timeout.Infinite);
            }
            StateChanged?.Invoke(this, new StateChangedEventArgs(newState));
        }

        /// <summary>Once a second while playing: reports the position and, at the end of an item of known length, moves on.</summary>
        void Tick()
        {
            if (state != MediaPlayerState.Playing)
                return;
            var position = Position;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(position));

            var item = queue.Current;
            var duration = Duration;
            if (item == null || duration <= TimeSpan.Zero || position < duration)
                return;
            MediaItemFinished?.Invoke(this, new MediaItemEventArgs(item));
            if (RepeatMode == RepeatMode.One)
                _ = StartItem(queue.CurrentIndex);
            else if (NextIndex() is int next && next >= 0)
                _ = StartItem(next);
            else
                _ = Stop();
        }
    }
}
