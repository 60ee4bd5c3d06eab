// Stand-in for Xamarin.CommunityToolkit.UI.Views MediaElement: a video view without a device; its
// CurrentState follows Play/Pause/Stop and the Source.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped
    }

    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(MediaElement), null,
                propertyChanged: (b, o, n) => ((MediaElement)b).OnSourceChanged((string)n));

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);

        public static readonly BindableProperty ShowsPlaybackControlsProperty =
            BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);

        static readonly BindablePropertyKey CurrentStatePropertyKey =
            BindableProperty.CreateReadOnly(nameof(CurrentState), typeof(MediaElementState), typeof(MediaElement), MediaElementState.Closed);

        public static readonly BindableProperty CurrentStateProperty = CurrentStatePropertyKey.BindableProperty;

        /// <summary>
        /// A plain string here; the toolkit's MediaElement takes a MediaSource, which XAML can
        /// convert from a string.
        /// </summary>
        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool ShowsPlaybackControls
        {
            get => (bool)GetValue(ShowsPlaybackControlsProperty);
            set => SetValue(ShowsPlaybackControlsProperty, value);
        }

        public MediaElementState CurrentState
        {
            get => (MediaElementState)GetValue(CurrentStateProperty);
            private set => SetValue(CurrentStatePropertyKey, value);
        }

        void OnSourceChanged(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                CurrentState = MediaElementState.Closed;
                return;
            }
            CurrentState = MediaElementState.Opening;
            if (AutoPlay)
                Play();
            else
                CurrentState = MediaElementState.Stopped;
        }

        /// <summary>What the user's tap on the play control does.</summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(Source))
                return;
            // No media is loaded, so the state passes through Buffering to Playing at once.
            CurrentState = MediaElementState.Buffering;
            CurrentState = MediaElementState.Playing;
        }

        public void Pause()
        {
            if (CurrentState == MediaElementState.Playing || CurrentState == MediaElementState.Buffering)
                CurrentState = MediaElementState.Paused;
        }

        public void Stop()
        {
            if (CurrentState != MediaElementState.Closed)
                CurrentState = MediaElementState.Stopped;
        }
    }
}
