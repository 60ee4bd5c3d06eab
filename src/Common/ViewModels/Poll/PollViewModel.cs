/*
 * A full poll built on the navigation item: its type, name, optional description and image, its
 * questions and answers as two flat lists, a validity window and an active flag. Answers are tied
 * to questions only through each answer's QuestionId, and items in both lists carry their own
 * Order value.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Common.ViewModels.Poll
{
    public class PollViewModel : PollNavigationItemViewModel
    {
        public Guid PollTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Declared alongside the inherited NavigationName, so a serialized poll carries both
        /// names.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description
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

        public List<PollQuestionViewModel> Questions
        {
            get;
            set;
        }

        public List<PollAnswerViewModel> Answers
        {
            get;
            set;
        }

        public DateTime ValidFrom
        {
            get;
            set;
        }

        public DateTime ValidTo
        {
            get;
            set;
        }

        public bool IsActive
        {
            get;
            set;
        }
    }
}
