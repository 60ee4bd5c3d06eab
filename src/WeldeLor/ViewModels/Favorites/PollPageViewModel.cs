/*
 * Loads the latest poll through a TaskLoaderNotifier and guides the user through its questions one
 * at a time. The constructor resolves the authorization and poll REST services, subscribes to
 * login and logout events, and starts loading; both events trigger a reload, and Dispose removes
 * the subscriptions. Answer selection records choices in the loaded PollLoaderViewModel. Previous
 * and Next move ActiveQuestion by question Order and broadcast the new question over
 * MessagingCenter. On the last question, NextOrSubmit sends all answers and maps failures to
 * snackbar messages.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using System.Windows.Input;
using Common.Constants;
using Common.Models.Requests;
using Common.Models.General;
using Common.Helpers;
using Common.ViewModels.Poll;
using ReactiveUI;
using Sharpnado.TaskLoaderView;
using Xamarin.CommunityToolkit.ObjectModel;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Views.Authentication;
using WeldeLor.ViewModels.Poll;
using WeldeLor.ViewModels.Settings.Poll;

namespace WeldeLor.ViewModels.Favorites
{
    public class PollPageViewModel : ReactiveViewModelBase
    {
        #region Services

        private readonly IAuthorizationService authorizationService;
        private readonly IPollRESTService pollRESTService;

        #endregion

        #region Internal variables

        private bool voteInProgress;
        private IAsyncCommand<PollAnswerViewModel> pollAnswerSelectedCommand;
        private IAsyncCommand previousCommand;
        private IAsyncCommand nextOrSubmitCommand;
        private IAsyncCommand loginCommand;
        private ICommand itemSelectedCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the PollLoaderViewModel that every command reads. Result is null until loading
        /// succeeds, and stays null when no poll exists.
        /// </summary>
        public TaskLoaderNotifier<PollLoaderViewModel> Loader { get; }

        public bool VoteInProgress
        {
            get
            {
                return voteInProgress;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref voteInProgress, value);
            }
        }

        /// <summary>
        /// Commands are created on first access and cached. Continuing on the captured context lets
        /// state changes after awaits run where the command was invoked.
        /// </summary>
        public IAsyncCommand<PollAnswerViewModel> PollAnswerSelectedCommand => pollAnswerSelectedCommand ??= new AsyncCommand<PollAnswerViewModel>(PollAnswerSelectedAsync, continueOnCapturedContext: true);

        public IAsyncCommand PreviousCommand => previousCommand ??= new AsyncCommand(PreviousAsync, continueOnCapturedContext: true);

        public IAsyncCommand NextOrSubmitCommand => nextOrSubmitCommand ??= new AsyncCommand(NextOrSubmitAsync, continueOnCapturedContext: true);

        public IAsyncCommand LoginCommand => loginCommand ??= new AsyncCommand(LoginAsync, continueOnCapturedContext: true);

        /// <summary>
        /// A plain Command is enough because ItemSelected is synchronous.
        /// </summary>
        public ICommand ItemSelectedCommand => itemSelectedCommand ?? (itemSelectedCommand = new Command<PollAnswerViewModel>(ItemSelected));

        #endregion

        #region Constructor

        public PollPageViewModel() : base()
        {
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
            pollRESTService = ViewModelLocator.ResolveService<IPollRESTService>();

            // These handlers are subscribed before Loader is assigned, so they tolerate a null
            // Loader.
            authorizationService.OnUserLoggedInAsync += AuthorizationService_OnUserLoggedInAsync;
            authorizationService.OnUserLoggedOutAsync += AuthorizationService_OnUserLoggedOutAsync;

            Loader = new TaskLoaderNotifier<PollLoaderViewModel>();
            // Loading starts immediately; its result or failure becomes Loader's state.
            Loader.Load(_ => InitializeAsync());
        }

        private async Task<PollLoaderViewModel> InitializeAsync()
        {
            try
            {
                var poll = await pollRESTService.GetLatestPollAsync(new PollRequest() { WithFormatting = false });
                if (poll != null)
                {
                    // The vote state is fetched before the login check, so IsAlreadyVoted is known
                    // for anonymous users too.
                    var isAlreadyVoted = await pollRESTService.GetPollStateAsync(new PollStateRequest() { PollId = poll.Id });
                    var isLoggedIn = authorizationService.IsLoggedInAsync().GetAwaiter().GetResult();
                    if (!isLoggedIn)
                    {
                        // Anonymous users get a poll with no questions or answers, so nothing can
                        // be answered. The login and logout handlers reload the poll to restore or
                        // remove them.
                        poll.Questions.Clear();
                        poll.Answers.Clear();
                    }

                    // The empty state is turned off only when a poll exists; a null result leaves
                    // it unchanged.
                    Loader.ShowEmptyState = false;

                    return new PollLoaderViewModel()
                    {
                        IsLoggedIn = isLoggedIn,
                        IsAlreadyVoted = isAlreadyVoted,
                        Poll = poll
                    };
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the localized loading-error message, keeping the
                // original exception as InnerException.
                throw new Exception(Language.Current.PageLoadingError, ex);
            }
        }

        #endregion

        #region Private logic

        private Task PollAnswerSelectedAsync(PollAnswerViewModel pollAnswer)
        {
            // Selections are ignored before loading finishes and after voting. Choosing again for
            // the same question overwrites the earlier answer, since the indexer replaces the
            // entry.
            if (Loader.Result != null && !Loader.Result.IsAlreadyVoted && pollAnswer != null)
            {
                Loader.Result.AnswerIdByQuestionId[pollAnswer.QuestionId] = pollAnswer.Id;
                Loader.Result.ActiveQuestionAnswerId = pollAnswer.Id;
            }

            return Task.CompletedTask;
        }

        private Task PreviousAsync()
        {
            if (Loader.Result != null)
            {
                if (Loader.Result?.Poll != null && !Loader.Result.IsFirstQuestion)
                {
                    // Picks the question with the highest Order below the active one; for example,
                    // with orders 1, 2, 3 and active 3, it picks 2.
                    Loader.Result.ActiveQuestion = Loader.Result.Poll.Questions.OrderByDescending(q => q.Order).Where(p => p.Order < Loader.Result.ActiveQuestion.Order).FirstOrDefault();
                    // Listeners subscribed to this message name react to the newly active
                    // question.
                    MessagingCenter.Send<PollPageViewModel, PollQuestionViewModel>(this, "AnotherPollQuestionActivated", Loader.Result.ActiveQuestion);
                }
            }

            return Task.CompletedTask;
        }

        private async Task NextOrSubmitAsync()
        {
            if (Loader.Result != null)
            {
                // Submission happens only on the last question, with every question answered and
                // no vote yet; any other state falls through to forward navigation.
                if (Loader.Result?.Poll != null && Loader.Result.IsLastQuestion && Loader.Result.IsAllQuestionsAnswered && !Loader.Result.IsAlreadyVoted)
                {
                    // The flag stays set across the request and the snackbar. Because the catch
                    // handles every exception, the reset below runs after both success and
                    // failure.
                    VoteInProgress = true;

                    // Builds one answer entry for each question that has a recorded choice.
                    var answers = Loader.Result.AnswerIdByQuestionId.Keys.Select(questionId => new PollAnswerToQuestionViewModel()
                    {
                        QuestionId = questionId,
                        AnswerId = Loader.Result.AnswerIdByQuestionId.GetValueOrDefault(questionId)
                    }).ToList();

                    try
                    {
                        await pollRESTService.SetPollAnswerAsync(new PollAnswerRequest() { PollId = Loader.Result.Poll.Id, Answers = answers });
                        // Marking the poll as voted blocks further selections and a second
                        // submission.
                        Loader.Result.IsAlreadyVoted = true;
                        await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.VoteSucceeded);
                    }
                    catch (Exception ex)
                    {
                        // Status codes are recognised by searching the HttpRequestException
                        // message for "406" or "401". Other HTTP failures show no message.
                        if (ex.InnerException is HttpRequestException requestEx)
                        {
                            if (requestEx.Message.Contains("406"))
                            {
                                await SnackBarHelper.DisplayInfoSnackBarAsync(Language.Current.VoteAlreadySucceeded);
                            }
                            else if (requestEx.Message.Contains("401"))
                            {
                                await SnackBarHelper.DisplayErrorSnackBarAsync(Language.Current.VoteAuthenticationNeeded);
                            }
                        }
                        else
                        {
                            // Non-HTTP failures show a generic message that includes the HResult.
                            await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({ex.HResult})");
                        }
                    }

                    VoteInProgress = false;
                }
                else
                {
                    // Forward navigation requires an answer for the current question, unless the
                    // poll is already voted, which lets voted users browse freely.
                    if (Loader.Result?.Poll != null && !Loader.Result.IsLastQuestion && (Loader.Result.ActiveQuestionAnswerId != Guid.Empty || Loader.Result.IsAlreadyVoted))
                    {
                        // Picks the question with the lowest Order above the active one; for
                        // example, with orders 1, 2, 3 and active 1, it picks 2.
                        Loader.Result.ActiveQuestion = Loader.Result.Poll.Questions.OrderBy(q => q.Order).Where(p => p.Order > Loader.Result.ActiveQuestion.Order).FirstOrDefault();
                        MessagingCenter.Send<PollPageViewModel, PollQuestionViewModel>(this, "AnotherPollQuestionActivated", Loader.Result.ActiveQuestion);
                    }
                }
            }
        }

        private async Task LoginAsync()
        {
            // Opens the authentication page only for users who are not logged in, then sends a
            // request message with argument 1.
            if (!await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new CustomEventArgs.Requests.AuthenticationPageRequestArgs(1));
            }
        }

        private void ItemSelected(PollAnswerViewModel selectedItem)
        {
            GetPostAndShow(selectedItem);
        }

        protected virtual void GetPostAndShow(PollAnswerViewModel selectedItem)
        {
            // Only answers linked to a post open a content page; other answers do nothing.
            if (selectedItem.PostId.HasValue)
            {
                NavigationHelper.PushPage(new PollContentViewModel(selectedItem.PostId));
            }
        }

        #endregion

        #region Event methods

        private Task AuthorizationService_OnUserLoggedOutAsync()
        {
            // Reloading reapplies the login-dependent clearing of questions and answers.
            Loader?.Load(false);
            return Task.CompletedTask;
        }

        private Task AuthorizationService_OnUserLoggedInAsync()
        {
            Loader?.Load(false);
            return Task.CompletedTask;
        }

        #endregion

        #region Disposable

        /// <summary>
        /// Unsubscribing stops the service from reaching this view model and reloading it after
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            authorizationService.OnUserLoggedInAsync -= AuthorizationService_OnUserLoggedInAsync;
            authorizationService.OnUserLoggedOutAsync -= AuthorizationService_OnUserLoggedOutAsync;
            base.Dispose();
        }

        #endregion
    }
}
