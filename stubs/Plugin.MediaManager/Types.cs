// Stand-in for Plugin.MediaManager: media items, queue, states and event arguments.
using System;
using System.Collections.ObjectModel;
using MediaManager.Library;

namespace MediaManager.Library
{
    /// <summary>
    /// Mostly plain data: enums, item properties and event arguments that hold what their
    /// constructors get. MediaQueue alone has logic, keeping CurrentIndex on the same item as the
    /// list changes: with current 2, an insert at 1 or 2 makes it 3, removing index 0 makes it 1,
    /// and removing index 2 itself, or clearing, leaves -1 and Current null.
    /// </summary>
    public enum MediaType
    {
        Default,
        Audio,
        Video,
        Hls
    }

    public enum DownloadStatus
    {
        NotDownloaded,
        Downloaded
    }

    public interface IContentItem
    {
        string Id { get; set; }
    }

    public interface IMediaItem : IContentItem
    {
        string MediaUri { get; set; }
        MediaType MediaType { get; set; }
        bool IsLive { get; set; }
        DownloadStatus DownloadStatus { get; set; }
        TimeSpan Duration { get; set; }
        string Title { get; set; }
        string Artist { get; set; }
        string Album { get; set; }
        string ImageUri { get; set; }
        string DisplayTitle { get; set; }
        string DisplaySubtitle { get; set; }
        string DisplayDescription { get; set; }
        string DisplayImageUri { get; set; }
        object Extras { get; set; }
        bool IsMetadataExtracted { get; set; }
    }

    public class MediaItem : IMediaItem
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string MediaUri { get; set; }
        public MediaType MediaType { get; set; }
        public bool IsLive { get; set; }
        public DownloadStatus DownloadStatus { get; set; }
        /// <summary>Unknown (zero) unless the creator knows it.</summary>
        public TimeSpan Duration { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string ImageUri { get; set; }
        public string DisplayTitle { get; set; }
        public string DisplaySubtitle { get; set; }
        public string DisplayDescription { get; set; }
        public string DisplayImageUri { get; set; }
        public object Extras { get; set; }
        public bool IsMetadataExtracted { get; set; }

        public override string ToString() => $"{Artist} - {Title} ({MediaUri})";
    }
}

namespace MediaManager.Player
{
    public enum MediaPlayerState
    {
        Stopped,
        Loading,
        Buffering,
        Playing,
        Paused,
        Failed
    }

    /// <summary>
    /// Only SeekTo, unlike the real IMediaPlayer, which also declares playing, pausing and
    /// stopping.
    /// </summary>
    public interface IMediaPlayer
    {
        System.Threading.Tasks.Task SeekTo(TimeSpan position);
    }
}

namespace MediaManager.Queue
{
    public enum RepeatMode
    {
        Off,
        One,
        All
    }

    public enum ShuffleMode
    {
        Off,
        All
    }

    public interface IMediaQueue : System.Collections.Generic.IList<IMediaItem>
    {
        IMediaItem Current { get; }
    }

    /// <summary>The items to play in order; Current is the one the player is at.</summary>
    public class MediaQueue : ObservableCollection<IMediaItem>, IMediaQueue
    {
        public int CurrentIndex { get; internal set; } = -1;

        public IMediaItem Current => CurrentIndex >= 0 && CurrentIndex < Count ? this[CurrentIndex] : null;

        protected override void ClearItems()
        {
            base.ClearItems();
            CurrentIndex = -1;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (index < CurrentIndex)
                CurrentIndex--;
            else if (index == CurrentIndex)
                CurrentIndex = -1;
        }

        protected override void InsertItem(int index, IMediaItem item)
        {
            base.InsertItem(index, item);
            if (index <= CurrentIndex)
                CurrentIndex++;
        }
    }
}

namespace MediaManager.Playback
{
    using MediaManager.Player;

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(MediaPlayerState state) => State = state;

        public MediaPlayerState State { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(TimeSpan position) => Position = position;

        public TimeSpan Position { get; }
    }
}

namespace MediaManager.Media
{
    public class MediaItemEventArgs : EventArgs
    {
        public MediaItemEventArgs(IMediaItem mediaItem) => MediaItem = mediaItem;

        public IMediaItem MediaItem { get; }
    }

    public class MediaItemFailedEventArgs : MediaItemEventArgs
    {
        public MediaItemFailedEventArgs(IMediaItem mediaItem, Exception exception, string message) : base(mediaItem)
        {
            Exception = exception;
            Message = message;
        }

        public Exception Exception { get; }

        public string Message { get; }
    }

    public class MetadataChangedEventArgs : MediaItemEventArgs
    {
        public MetadataChangedEventArgs(IMediaItem mediaItem) : base(mediaItem)
        {
        }
    }

    public interface IMediaExtractor
    {
        System.Threading.Tasks.Task<IMediaItem> UpdateMediaItem(IMediaItem mediaItem);
    }
}

namespace MediaManager.Notifications
{
    public interface INotificationManager
    {
        bool ShowNavigationControls { get; set; }

        void UpdateNotification();
    }
}

namespace MediaManager.Forms
{
    /// <summary>Where the player would draw video; without a device it stays an empty view.</summary>
    public class VideoView : Xamarin.Forms.View
    {
    }
}
