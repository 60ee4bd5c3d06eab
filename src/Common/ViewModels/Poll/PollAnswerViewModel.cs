/*
 * Describes one poll answer: its own id, the question it belongs to through QuestionId, its name
 * and position, and an optional image, linked post and audio.
 */
using Common.ViewModels.General;
using Newtonsoft.Json;
using System;

namespace Common.ViewModels.Poll
{
    public class PollAnswerViewModel
    {
        /// <summary>
        /// JsonIgnore drops this numeric key from JSON output and skips it on input. Id is the key
        /// that gets serialized.
        /// </summary>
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

        public Guid QuestionId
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
        public string ImageUrl
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? PostId
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PostSlug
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
}
