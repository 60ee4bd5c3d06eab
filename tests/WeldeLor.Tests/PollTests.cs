/*
 * UI tests for the poll tab. They answer a poll's questions through the page or its commands, then
 * check the vote counts in the server's store, which they read and clear directly under its Gate
 * lock. OpenPoll starts the app on the poll tab and returns the start page's view model, the page
 * and the poll's view model. Tap and Walk find a button in the page's logical tree and click it
 * through Station.OnMain. Each test clears earlier votes before opening the poll, and each logs
 * out in a finally block, two of them also clearing votes there, so a failing test leaves no
 * session or vote behind.
 */
using System;
using System.Linq;
using MediaManager;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.Radios;
using WeldeLor.Views.Poll;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;
using Store = ApiServer.Store;

namespace WeldeLor.Tests
{
    /// <summary>The poll tab, its questions answered one by one, the answers submitted and counted.</summary>
    [Collection("app")]
    public class PollTests
    {
        /// <summary>
        /// The poll's id, the first part of every key in the store's vote counts and the entry
        /// added to VotedPolls in the last test.
        /// </summary>
        static readonly Guid PollId = Guid.Parse("50000000-0000-0000-0000-000000000001");
        readonly Station station;

        public PollTests(Station station) => this.station = station;

        /// <summary>
        /// Resolved from the server's services on every access.
        /// </summary>
        Store Store => station.Server.Services.GetService<Store>();

        /// <summary>Forgets the votes of earlier tests.</summary>
        void ClearVotes()
        {
            // Both the vote counts and the user's voted polls are cleared; a poll left in
            // VotedPolls makes a submit be refused, as the last test shows.
            lock (Store.Gate)
            {
                Store.Votes.Clear();
                Store.UserByEmail("demo@example.com").VotedPolls.Clear();
            }
        }

        (StartPageViewModel, PollPage, PollPageViewModel) OpenPoll()
        {
            var start = station.StartOnStartPage();
            Station.OpenTab(start, ENavigationPage.Poll);
            Station.OnMain(() => 0);
            // The poll page is looked up in what Application.Current shows; NotNull fails early if
            // the tab did not switch.
            var page = Station.Find<PollPage>(Station.Shown(Application.Current));
            Assert.NotNull(page);
            return (start, page, start.PollPageViewModel);
        }

        /// <summary>A tap on the visible footer button that runs the command.</summary>
        static void Tap(Element page, System.Windows.Input.ICommand command) => Station.OnMain(() =>
        {
            // Only visible buttons count, and Single fails when no visible button, or more than
            // one, is bound to the command.
            Walk(page).OfType<SfButton>().Single(b => b.Command == command && b.IsVisible).SendClicked();
            return 0;
        });

        /// <summary>
        /// Lazy enumeration over the logical tree, yielding each node before its children; both
        /// callers here run it through Station.OnMain.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Element> Walk(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Walk));

        [Fact]
        public void ALoggedInUserAnswersEachQuestionAndTheVotesAreCounted()
        {
            // Votes are cleared before logging in so the poll loads as not yet voted.
            ClearVotes();
            station.StartOnStartPage();
            Station.LogIn();
            try
            {
                var (start, page, vm) = OpenPoll();
                // The loader's result is the poll model for this session; it must be loaded for a
                // logged-in user, since a guest gets no questions.
                Station.WaitFor(() => vm.Loader.Result?.Poll != null && vm.Loader.Result.IsLoggedIn, "the latest poll");
                var poll = vm.Loader.Result;
                Assert.Equal("Song of the week", poll.Poll.Name);
                Assert.False(poll.IsAlreadyVoted);
                Assert.Equal("Best song?", poll.ActiveQuestion.Name);
                Assert.Equal(new[] { "Sample Song", "Loopback" }, poll.ActiveAnswers.Select(a => a.Name));
                Station.WaitFor(() => Program.Describe(page).Contains("Best song?") && Program.Describe(page).Contains("Loopback"), "the first question shown");
                Station.WaitFor(() => start.PollNavigationMenu.IsAvailable && start.PollNavigationMenu.Name == "Vote", "the poll's menu entry");

                var answers = Station.Find<SfListView>(page);
                // Tapping the second answer makes its id the active question's answer.
                Station.OnMain(() => { answers.TapItem(poll.ActiveAnswers[1]); return 0; });
                Station.WaitFor(() => poll.ActiveQuestionAnswerId == poll.ActiveAnswers[1].Id, "the answer marked");
                // On a question that is not the last, NextOrSubmit moves on to the next question.
                Tap(page, vm.NextOrSubmitCommand);
                // IsLastQuestion makes the same command submit on its next run.
                Station.WaitFor(() => poll.ActiveQuestion.Name == "Best album?" && poll.IsLastQuestion, "the second question");
                Station.WaitFor(() => Program.Describe(page).Contains("Localhost"), "the second question's answers shown");
                Station.OnMain(() => { answers.TapItem(poll.ActiveAnswers[0]); return 0; });
                Station.WaitFor(() => poll.IsAllQuestionsAnswered, "every question answered");
                // With every question answered and the last one active, this tap submits.
                Tap(page, vm.NextOrSubmitCommand);
                Station.WaitFor(() => poll.IsAlreadyVoted && !vm.VoteInProgress, "the vote sent");

                lock (Store.Gate)
                {
                    // Each answered question adds a count of one under a key made of the poll id
                    // and two further ids; a total of two keys shows nothing else was counted.
                    Assert.Equal(1, Store.Votes[(PollId, Guid.Parse("51000000-0000-0000-0000-000000000001"), Guid.Parse("52000000-0000-0000-0000-000000000002"))]);
                    Assert.Equal(1, Store.Votes[(PollId, Guid.Parse("51000000-0000-0000-0000-000000000002"), Guid.Parse("52000000-0000-0000-0000-000000000003"))]);
                    Assert.Equal(2, Store.Votes.Count);
                }

                // An answer linked to a post opens the post on the poll tab; its video takes the audio over.
                Station.OpenTab(start, ENavigationPage.Channels);
                Station.OnMain(() => 0);
                var radios = (RadiosPageViewModel)Station.Find<RadiosPage>(Station.Shown(Application.Current)).BindingContext;
                Station.WaitFor(() => radios.RadioItems?.Count > 0, "the channels");
                // A channel is started only if nothing is playing, so the effect of the video on
                // it can be observed.
                if (!CrossMediaManager.Current.IsPlaying()) Station.Execute(radios.TogglePlayCommand, radios.RadioItems[0]);
                Station.WaitFor(() => CrossMediaManager.Current.IsPlaying(), "a channel playing");
                Station.OpenTab(start, ENavigationPage.Poll);
                var linked = poll.ActiveAnswers.Single(a => a.Name == "Localhost");
                // The linked answer's button is found by its CommandParameter being that answer.
                Station.OnMain(() => { Walk(page).OfType<SfButton>().Single(b => b.CommandParameter == linked).SendClicked(); return 0; });
                Station.WaitFor(() => start.PollContentPageViewModel?.Name == "Tour dates announced" && start.SelectedPollSubPage == EPollSubPage.Content, "the answer's post");
                Station.OnMain(() => 0);
                var content = Station.Find<PollContentPage>(Station.Shown(Application.Current));
                Station.WaitFor(() => Program.Describe(content).Contains("Test Band will play ten cities"), "the post shown");
                var video = Station.OnMain(() => content.FindByName<MediaElement>("VideoMediaElement"));
                Station.WaitFor(() => video.Source == "https://video.example.com/tour.mp4", "the post's video");
                Assert.True(Station.OnMain(() => content.FindByName<Grid>("gridVideo").IsVisible));
                // Starting the post's video is expected to stop the channel that was playing.
                Station.OnMain(() => { video.Play(); return 0; });
                Station.WaitFor(() => !CrossMediaManager.Current.IsPlaying(), "the channel stopped for the video");
                // Going back leaves the post: the poll tab returns to its main sub-page and drops
                // the post's view model.
                Station.Execute(start.BackButtonCommand);
                Assert.Equal(EPollSubPage.Main, start.SelectedPollSubPage);
                Assert.Null(start.PollContentPageViewModel);
            }
            finally
            {
                // Runs even when an assertion fails, so the next test starts logged out and
                // without votes.
                Station.LogOut();
                ClearVotes();
            }
        }

        [Fact]
        public void GuestsGetNoQuestionsAndNextNeedsAnAnswerWhilePreviousKeepsIt()
        {
            station.StartOnStartPage();
            // Logged out first so the poll loads for a guest.
            Station.LogOut();
            ClearVotes();
            var (_, page, vm) = OpenPoll();
            Station.WaitFor(() => vm.Loader.Result?.Poll != null && !vm.Loader.Result.IsLoggedIn, "the poll for a guest");
            // A guest gets the poll with no questions and no answers to choose from.
            Assert.Empty(vm.Loader.Result.Poll.Questions);
            Assert.Null(vm.Loader.Result.ActiveAnswers);
            Station.WaitFor(() => Program.Describe(page).Contains(Common.Constants.Language.Current.VoteAuthenticationNeeded), "the login prompt");
            // The login prompt's button leads to the authentication page.
            Tap(page, vm.LoginCommand);
            Station.WaitFor(() => Station.Shown(Application.Current) is WeldeLor.Views.Authentication.AuthenticationPage, "the login page");

            // After logging in, the wait expects a new result for a logged-in user with the first
            // question's two answers.
            Station.LogIn();
            try
            {
                Station.WaitFor(() => vm.Loader.Result?.IsLoggedIn == true && vm.Loader.Result.ActiveAnswers?.Count == 2, "the questions after logging in");
                var poll = vm.Loader.Result;
                // With no answer chosen, NextOrSubmit stays on the first question.
                Station.Execute(vm.NextOrSubmitCommand);
                Assert.Equal("Best song?", poll.ActiveQuestion.Name);
                // Previous on the first question stays where it is.
                Station.Execute(vm.PreviousCommand);
                Assert.Equal("Best song?", poll.ActiveQuestion.Name);
                var chosen = poll.ActiveAnswers[0].Id;
                Station.Execute(vm.PollAnswerSelectedCommand, poll.ActiveAnswers[0]);
                Station.Execute(vm.NextOrSubmitCommand);
                Assert.Equal("Best album?", poll.ActiveQuestion.Name);
                Assert.False(poll.IsAllQuestionsAnswered);
                // The second question has no answer, so this run neither submits nor marks the
                // poll voted.
                Station.Execute(vm.NextOrSubmitCommand);
                Assert.False(poll.IsAlreadyVoted);
                // Going back keeps the answer chosen earlier for the first question.
                Station.Execute(vm.PreviousCommand);
                Assert.Equal("Best song?", poll.ActiveQuestion.Name);
                Assert.Equal(chosen, poll.ActiveQuestionAnswerId);
                // No vote reached the server in this test.
                lock (Store.Gate) Assert.Empty(Store.Votes);
            }
            finally { Station.LogOut(); }
        }

        [Fact]
        public void AVoteFromAnotherDeviceIsRefusedAndAReloadShowsThePollAsVoted()
        {
            station.StartOnStartPage();
            ClearVotes();
            Station.LogIn();
            // The test expects the snackbar text on the console, so a writer is prepared for it
            // and the current Console.Out is kept for restoring.
            var output = new System.IO.StringWriter();
            var console = Console.Out;
            try
            {
                var (_, _, vm) = OpenPoll();
                Station.WaitFor(() => vm.Loader.Result?.IsLoggedIn == true && vm.Loader.Result.ActiveAnswers?.Count == 2 && !vm.Loader.Result.IsAlreadyVoted, "the poll");
                var poll = vm.Loader.Result;
                Station.Execute(vm.PollAnswerSelectedCommand, poll.ActiveAnswers[0]);
                Station.Execute(vm.NextOrSubmitCommand);
                Station.Execute(vm.PollAnswerSelectedCommand, poll.ActiveAnswers[1]);
                // Adding the poll to the user's VotedPolls on the server, after the answers were
                // chosen in the app, makes the submit below be refused, as a vote from another
                // device would.
                lock (Store.Gate) Store.UserByEmail("demo@example.com").VotedPolls.Add(PollId);

                // Redirected only now, so the writer holds just what the refused submit writes.
                Console.SetOut(output);
                Station.Execute(vm.NextOrSubmitCommand);
                Station.WaitFor(() => output.ToString().Contains("[SnackBar] " + Common.Constants.Language.Current.VoteAlreadySucceeded), "the already-voted notice");
                // A refused submit leaves the loaded poll marked as not voted and stores no vote.
                Assert.False(poll.IsAlreadyVoted);
                lock (Store.Gate) Assert.Empty(Store.Votes);

                // The refresh replaces the loader's result with a new object that carries the
                // voted state from the server.
                Station.Execute(vm.Loader.RefreshCommand);
                Station.WaitFor(() => vm.Loader.Result != poll && vm.Loader.Result?.IsAlreadyVoted == true, "the poll reloaded as voted");
                Station.Execute(vm.PollAnswerSelectedCommand, vm.Loader.Result.ActiveAnswers[0]);
                // In a poll already voted, selecting an answer keeps nothing: the id stays
                // Guid.Empty.
                Assert.Equal(Guid.Empty, vm.Loader.Result.ActiveQuestionAnswerId);
                // Next still moves on to the second question, so a voted poll can still be
                // browsed.
                Station.Execute(vm.NextOrSubmitCommand);
                Assert.Equal("Best album?", vm.Loader.Result.ActiveQuestion.Name);
            }
            finally
            {
                // Console.Out is restored so later output no longer goes into this writer.
                Console.SetOut(console);
                Station.LogOut();
                ClearVotes();
            }
        }
    }
}
