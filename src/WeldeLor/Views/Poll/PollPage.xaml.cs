namespace WeldeLor.Views.Poll
{
    using WeldeLor.ViewModels.Favorites;
    using ReactiveUI.XamForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ReactiveContentView<PollPageViewModel>
    {
        /// <summary>
        /// Registers for "AnotherPollQuestionActivated" messages sent by a PollPageViewModel, so
        /// the answer list can follow the active question.
        /// </summary>
        public PollPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<PollPageViewModel, Common.ViewModels.Poll.PollQuestionViewModel>(this, "AnotherPollQuestionActivated", OnAnotherPollQuestionActivated);
        }

        ~PollPage()
        {
            MessagingCenter.Unsubscribe<PollPageViewModel, Common.ViewModels.Poll.PollQuestionViewModel>(this, "AnotherPollQuestionActivated");
        }

        private void OnAnotherPollQuestionActivated(PollPageViewModel sender, Common.ViewModels.Poll.PollQuestionViewModel question)
        {
            // Null when the loader has no result or no answer list yet; the null-conditional chain
            // keeps that case from throwing.
            var activeAswersCount = sender.Loader.Result?.ActiveAnswers?.Count;
            if (activeAswersCount.HasValue && activeAswersCount.Value > 0)
            {
                // The message may arrive off the UI thread, so the view update is queued onto the
                // main thread.
                Application.Current.Dispatcher.BeginInvokeOnMainThread(() => this.OnActiveAnswersAvailable(activeAswersCount.Value));
            }
        }
    }
}
