/*
 * Keeps the poll's video from playing at the same time as the audio service. Changes to the
 * video's state, and each "WebViewClicked" message, are passed to the view model's
 * HandleAudioFocusAsync. When the audio service reports buffering or playing, a running video is
 * stopped. The handlers are attached in the constructor and removed in the finalizer, while
 * OnParentSet keeps the audio handler attached only while the view has a parent.
 */
using System;
using System.ComponentModel;
using MediaManager.Player;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Poll;
using ReactiveUI.XamForms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Poll
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollContentPage : ReactiveContentView<PollContentViewModel>
    {
        /// <summary>
        /// Shared by the constructor, finalizer and OnParentSet, which all add or remove the same
        /// StateChanged handler on it.
        /// </summary>
        private IAudioService audioService;

        public PollContentPage()
        {
            InitializeComponent();
            VideoMediaElement.PropertyChanged += OnVideoMediaElementPropertyChanged;
            audioService = ViewModelLocator.ResolveService<IAudioService>();
            audioService.StateChanged += AudioService_StateChanged;
            MessagingCenter.Subscribe<object>(this, "WebViewClicked", OnWebViewClicked);
        }

        /// <summary>
        /// Removes the three subscriptions the constructor made.
        /// </summary>
        ~PollContentPage()
        {
            if (audioService != null)
            {
                audioService.StateChanged -= AudioService_StateChanged;
            }
            VideoMediaElement.PropertyChanged -= OnVideoMediaElementPropertyChanged;
            MessagingCenter.Unsubscribe<object>(this, "WebViewClicked");
        }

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

            // Removing before adding keeps at most one copy of the handler attached, since
            // removing a handler that is not attached has no effect.
            audioService.StateChanged -= AudioService_StateChanged;

            if (Parent != null)
            {
                audioService.StateChanged += AudioService_StateChanged;
            }
        }

        /// <summary>
        /// The click is passed on as Playing rather than the video's actual state.
        /// </summary>
        private async void OnWebViewClicked(object sender)
        {
            if (BindingContext is PollContentViewModel viewModel)
            {
                await viewModel.HandleAudioFocusAsync(MediaElementState.Playing);
            }
        }

        private async void OnVideoMediaElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the element are ignored.
            if (e.PropertyName == "CurrentState")
            {
                if (BindingContext is PollContentViewModel viewModel)
                {
                    await viewModel.HandleAudioFocusAsync(VideoMediaElement.CurrentState);
                }
            }
        }

        /// <summary>
        /// Stops a video that is playing or buffering once audio starts buffering or playing; all
        /// other combinations do nothing, and the returned task is already complete.
        /// </summary>
        private System.Threading.Tasks.Task AudioService_StateChanged(MediaPlayerState mediaPlayerState)
        {
            if (mediaPlayerState == MediaPlayerState.Buffering
                || mediaPlayerState == MediaPlayerState.Playing)
            {
                if (VideoMediaElement.CurrentState == MediaElementState.Playing
                    || VideoMediaElement.CurrentState == MediaElementState.Buffering)
                {
                    VideoMediaElement.Stop();
                }
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
