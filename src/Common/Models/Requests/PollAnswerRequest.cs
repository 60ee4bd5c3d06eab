/*
 * Carries a poll id and answers; EmailAddress lacks the attribute but, as a public property,
 * Json.NET still serializes it.
 */
using System;
using System.Collections.Generic;
using Common.ViewModels.Poll;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class PollAnswerRequest
    {
        public string EmailAddress { get; set; }

        [JsonProperty]
        public Guid PollId { get; set; }

        [JsonProperty]
        public List<PollAnswerToQuestionViewModel> Answers { get; set; }
    }
}
