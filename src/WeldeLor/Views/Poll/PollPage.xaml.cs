namespace WeldeLor.Views.Poll
{
    using Common.ViewModels.Poll;
    using WeldeLor.Behaviors;
    using WeldeLor.Controls;
    using WeldeLor.ViewModels.Favorites;
    using ReactiveUI.XamForms;
    using Syncfusion.ListView.XForms;
    using Syncfusion.XForms.Border;
    using Syncfusion.XForms.Buttons;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Svg;
    using Xamarin.Forms.Xaml;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ReactiveContentView<PollPageViewModel>
    {
        // Named elements of the code-built InitializeComponent (PollPage.InitializeComponent.xaml.cs).
        private PollPage pollPage;
        private Sharpnado.TaskLoaderView.TaskLoaderView taskLoaderView;
        private SfListView pollAnswers;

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

        /// <summary>
        /// Scrolls the answer list to the last answer of the newly active question, as
        /// PollPage.ConstructorWithScroll.xaml.cs does when the active answers grow.
        /// </summary>
        private void OnActiveAnswersAvailable(int activeAnswersCount)
        {
            (pollAnswers?.LayoutManager as GridLayout)?.ScrollToRowIndex(activeAnswersCount - 1, false);
        }

        /// <summary>
        /// Header of the answer list: the poll header that PollPage.Header.xaml.cs builds.
        /// </summary>
        private sealed class HeaderTemplateLoader
        {
            internal object[] parentValues;
            internal PollPage root;

            internal object LoadDataTemplate() => CreatePollHeader();
        }

        /// <summary>
        /// Footer of the answer list: the previous, next, submit and login buttons of PollPage.cs.
        /// </summary>
        private sealed class FooterTemplateLoader
        {
            internal object[] parentValues;
            internal PollPage root;

            internal object LoadDataTemplate() => new FooterTemplate { parentValues = parentValues }.LoadDataTemplate();
        }

        /// <summary>
        /// One answer of the active question, built by CreatePollAnswerTemplate.
        /// </summary>
        private sealed class AnswerTemplateLoader
        {
            internal object[] parentValues;
            internal PollPage root;

            internal object LoadDataTemplate() => root.CreatePollAnswerTemplate().CreateContent();
        }

        private sealed partial class FooterTemplate
        {
            internal object[] parentValues;
        }
    }
}
