/*
 * Keeps an embedded video element and a shared audio service from playing together. A change to
 * the video's state, or a "WebViewClicked" message, makes the view model handle audio focus. When
 * the audio service reports Buffering or Playing, a running video is stopped. Handlers are
 * attached in the constructor and removed in the finalizer.
 */
using ReactiveUI.XamForms;
using System.Threading.Tasks;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.Interfaces.Services;
using Xamarin.CommunityToolkit.UI.Views;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using MediaManager;
using WeldeLor.ViewModels.General;
using MediaManager.Player;
using WeldeLor.ViewModels;

namespace WeldeLor.Views.Podcasts
{
    /// <summary>
    /// Page for displaying the content of a Podcast
    /// </summary>
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastContentPage : ReactiveContentView<PodcastContentPageViewModel>
    {
        #region Fields 

        /// <summary>
        /// Resolved once in the constructor; its StateChanged event is how this view learns that
        /// audio has started.
        /// </summary>
        private IAudioService audioService;

        #endregion Fields

        #region Constructor and Deconstructor
        /// <summary>
        /// Page for displaying the content of a Podcast
        /// </summary>
        public PodcastContentPage()
        {
            // Initialise the components
            InitializeComponent();

            VideoMediaElement.PropertyChanged += OnVideoMediaElementPropertyChanged;

            audioService = ViewModelLocator.ResolveService<IAudioService>();
            audioService.StateChanged += AudioService_StateChanged;

            MessagingCenter.Subscribe<Object>(this, "WebViewClicked", OnWebViewClicked);
        }

        ~PodcastContentPage()
        {
            if (audioService != null)
                audioService.StateChanged -= AudioService_StateChanged;

            VideoMediaElement.PropertyChanged -= OnVideoMediaElementPropertyChanged;
            MessagingCenter.Unsubscribe<Object>(this, "WebViewClicked");
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (audioService == null)
                return;

            // Unsubscribing first means re-parenting never adds a duplicate handler. The handler
            // is re-added only while attached, so a detached view ignores audio changes.
            audioService.StateChanged -= AudioService_StateChanged;
            if (Parent != null)
                audioService.StateChanged += AudioService_StateChanged;
        }
        #endregion Constructor and Deconstructor

        #region Methods 

        private async void OnWebViewClicked(Object sender)
        {
            if (BindingContext is PodcastContentPageViewModel vm)
            {
                // The message carries no state, so Playing is passed as though the video had just
                // started.
                await vm.HandleAudioFocusAsync(MediaElementState.Playing);
            }
        }

        private async void OnVideoMediaElementPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Other property notifications from the element are ignored.
            if (e.PropertyName == "CurrentState")
            {
                // If the binding context is not yet this view model, the change is dropped.
                if (BindingContext is PodcastContentPageViewModel vm)
                {
                    await vm.HandleAudioFocusAsync(VideoMediaElement.CurrentState);
                }
            }
        }

        private Task AudioService_StateChanged(MediaPlayerState mediaPlayerState)
        {
            if (mediaPlayerState == MediaPlayerState.Buffering || mediaPlayerState == MediaPlayerState.Playing)
            {
                // Example: audio reports Playing while the video is Buffering, so the video is
                // stopped. A paused or stopped video is left alone.
                if (VideoMediaElement.CurrentState == MediaElementState.Playing ||
                    VideoMediaElement.CurrentState == MediaElementState.Buffering)
                {
                    VideoMediaElement.Stop();
                }
            }
            return Task.CompletedTask;
        }

        #endregion Methods
    }
}
