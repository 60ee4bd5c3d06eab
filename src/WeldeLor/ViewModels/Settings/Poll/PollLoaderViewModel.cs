/*
 * Holds one poll as its questions are walked one at a time in Order, with the chosen answer for
 * each question kept in AnswerIdByQuestionId. Setting Poll clears the answers and moves to the
 * question with the lowest Order. Each setter raises change notifications for the derived first,
 * last, all-answered and active-answers properties, because those are computed on every read.
 */
using Common.Models.General;
using Common.ViewModels.Poll;
using WeldeLor.Enumerators.General;
using ReactiveUI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace WeldeLor.ViewModels.Settings.Poll
{
    public class PollLoaderViewModel : ReactiveViewModelBase
    {
        #region Reactive Properties

        private bool isLoggedIn;
        public bool IsLoggedIn
        {
            get { return isLoggedIn; }
            set { this.RaiseAndSetIfChanged(ref isLoggedIn, value); }
        }

        private PollViewModel poll;
        public PollViewModel Poll
        {
            get { return poll; }
            set
            {
                // A null value is ignored and the previous poll is kept.
                if (value != null)
                {
                    this.RaiseAndSetIfChanged(ref poll, value);

                    // Reset before ActiveQuestion is set, so that setter reads the new empty
                    // dictionary and ActiveQuestionAnswerId becomes Guid.Empty.
                    AnswerIdByQuestionId = new ConcurrentDictionary<Guid, Guid>();
                    ActiveQuestion = value.Questions.OrderBy(q => q.Order).FirstOrDefault();

                    this.RaisePropertyChanged(nameof(IsFirstQuestion));
                    this.RaisePropertyChanged(nameof(IsLastQuestion));
                    this.RaisePropertyChanged(nameof(IsAllQuestionsAnswered));
                    this.RaisePropertyChanged(nameof(ActiveAnswers));
                }
            }
        }

        private bool isAlreadyVoted;
        public bool IsAlreadyVoted
        {
            get { return isAlreadyVoted; }
            set { this.RaiseAndSetIfChanged(ref isAlreadyVoted, value); }
        }

        /// <summary>
        /// With orders 1, 2 and 3 and the active question at Order 1, this is true. ActiveQuestion
        /// is set whenever Questions is non-empty, because the Poll setter picks one.
        /// </summary>
        public bool IsFirstQuestion => Poll?.Questions?.Any() == true && Poll.Questions.Min(q => q.Order) == ActiveQuestion.Order;

        public bool IsLastQuestion => Poll?.Questions?.Any() == true && Poll.Questions.Max(q => q.Order) == ActiveQuestion.Order;

        /// <summary>
        /// With three questions and only two keys in AnswerIdByQuestionId, this is false.
        /// </summary>
        public bool IsAllQuestionsAnswered => Poll?.Questions.All(q => AnswerIdByQuestionId.ContainsKey(q.Id)) ?? false;

        /// <summary>
        /// Rebuilt on every read: answers are grouped by QuestionId and each group is sorted by
        /// Order.
        /// </summary>
        public Dictionary<Guid, List<PollAnswerViewModel>> AnswersByQuestionIdInOrder => Poll?.Answers?.GroupBy(a => a.QuestionId).ToDictionary(p => p.Key, p => p.OrderBy(a => a.Order).ToList()) ?? new Dictionary<Guid, List<PollAnswerViewModel>>();

        private PollQuestionViewModel activeQuestion;
        public PollQuestionViewModel ActiveQuestion
        {
            get { return activeQuestion; }
            set
            {
                this.RaiseAndSetIfChanged(ref activeQuestion, value);
                this.RaisePropertyChanged(nameof(IsFirstQuestion));
                this.RaisePropertyChanged(nameof(IsLastQuestion));
                this.RaisePropertyChanged(nameof(IsAllQuestionsAnswered));
                this.RaisePropertyChanged(nameof(ActiveAnswers));

                // An unanswered question or a null question yields Guid.Empty.
                ActiveQuestionAnswerId = AnswerIdByQuestionId.GetValueOrDefault(value?.Id ?? Guid.Empty);
            }
        }

        private Guid activeQuestionAnswerId;
        public Guid ActiveQuestionAnswerId
        {
            get { return activeQuestionAnswerId; }
            set
            {
                this.RaiseAndSetIfChanged(ref activeQuestionAnswerId, value);
                this.RaisePropertyChanged(nameof(IsAllQuestionsAnswered));
            }
        }

        /// <summary>
        /// Null when the active question has no answers.
        /// </summary>
        public List<PollAnswerViewModel> ActiveAnswers => AnswersByQuestionIdInOrder?.GetValueOrDefault(ActiveQuestion?.Id ?? Guid.Empty);

        public ConcurrentDictionary<Guid, Guid> AnswerIdByQuestionId { get; set; } = new ConcurrentDictionary<Guid, Guid>();

        #endregion
    }
}
