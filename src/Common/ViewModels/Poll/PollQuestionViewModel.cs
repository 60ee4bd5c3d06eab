/*
 * Describes a poll question with a name, an order and optional audio. It also defines a pair that
 * links a chosen answer to its question by their ids.
 */
using Common.ViewModels.General;
using Newtonsoft.Json;
using System;

namespace Common.ViewModels.Poll
{
    public class PollQuestionViewModel
    {
        [JsonIgnore]
        public int RelationalDBId
        {
            get;
            set;
        }

        public Guid Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public AudioItemViewModelBase Audio
        {
            get;
            set;
        }

        public int Order
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds ids only. Nothing here checks that AnswerId belongs to QuestionId.
    /// </summary>
    public class PollAnswerToQuestionViewModel
    {
        public Guid QuestionId
        {
            get;
            set;
        }

        public Guid AnswerId
        {
            get;
            set;
        }
    }
}
