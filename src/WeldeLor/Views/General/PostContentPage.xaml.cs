/*
 * Keeps an embedded video element and a shared audio service from playing together. Changes to the
 * video's CurrentState are passed to the view model's audio-focus handler, and web view clicks are
 * passed to it as Playing. When the audio service reports Playing or Buffering, a video that is
 * playing or buffering is stopped. The audio subscription is made in the constructor, dropped in
 * OnParentSet when the view loses its parent and restored when it gains one, and the finalizer
 * detaches all handlers.
 */
using System;
using System.Threading.Tasks;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using ReactiveUI.XamForms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostContentPage : ReactiveContentView<PostContentViewModel>
    {
        #region Fields

        /// <summary>
        /// Resolved once in the constructor; its StateChanged subscription follows whether the view
        /// has a parent.
        /// </summary>
        private IAudioService audioService;

        #endregion

        #region Constructors

        public PostContentPage()
        {
            InitializeComponent();

            VideoMediaElement.PropertyChanged += OnVideoMediaElementPropertyChanged;

            audioService = ViewModelLocator.ResolveService<IAudioService>();
            audioService.StateChanged += AudioService_StateChanged;

            MessagingCenter.Subscribe<object>(this, "WebViewClicked", OnWebViewClicked);
        }

        #endregion

        #region Destructors

        ~PostContentPage()
        {
            if (audioService != null)
            {
                audioService.StateChanged -= AudioService_StateChanged;
            }

            VideoMediaElement.PropertyChanged -= OnVideoMediaElementPropertyChanged;
            MessagingCenter.Unsubscribe<object>(this, "WebViewClicked");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detaches the audio handler when the view leaves its parent and attaches it again when
        /// the view is placed in a parent.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (audioService == null)
            {
                return;
            }

            // Removing before adding leaves at most one subscription, even though the constructor
            // already subscribed and OnParentSet may run several times.
            audioService.StateChanged -= AudioService_StateChanged;

            if (Parent != null)
            {
                audioService.StateChanged += AudioService_StateChanged;
            }
        }

        private async void OnWebViewClicked(object sender)
        {
            if (BindingContext is PostContentViewModel vm)
            {
                // A click on the web view is treated as playback starting, so the view model gets
                // Playing rather than a real video state.
                await vm.HandleAudioFocusAsync(MediaElementState.Playing);
            }
        }

        private async void OnVideoMediaElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CurrentState changes are forwarded; all other property changes are ignored.
            if (e.PropertyName == "CurrentState")
            {
                if (BindingContext is PostContentViewModel vm)
                {
                    await vm.HandleAudioFocusAsync(VideoMediaElement.CurrentState);
                }
            }
        }

        private Task AudioService_StateChanged(MediaManager.Player.MediaPlayerState mediaPlayerState)
        {
            // Audio that is playing or buffering stops the video only if the video is itself
            // playing or buffering; paused or stopped video is left alone.
            if (mediaPlayerState == MediaManager.Player.MediaPlayerState.Playing ||
                mediaPlayerState == MediaManager.Player.MediaPlayerState.Buffering)
            {
                if (VideoMediaElement.CurrentState == MediaElementState.Playing ||
                    VideoMediaElement.CurrentState == MediaElementState.Buffering)
                {
                    VideoMediaElement.Stop();
                }
            }

            // The work is synchronous, so a completed task satisfies the Task-returning event
            // signature.
            return Task.CompletedTask;
        }

        #endregion
    }
}
