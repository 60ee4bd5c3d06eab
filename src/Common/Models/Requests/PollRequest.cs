/*
 * Request bodies for fetching a poll by optional content id, and for checking a poll's state for
 * an email address.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models.Requests
{
    public class PollRequest
    {
        [JsonProperty]
        public Guid? ContentId
        {
            get;
            set;
        }

        [JsonProperty]
        public bool WithFormatting
        {
            get;
            set;
        }
    }

    public class PollStateRequest
    {
        /// <summary>
        /// Unlike PollId, this property has no JsonProperty attribute, so it is written only when
        /// the serializer also includes unattributed public properties.
        /// </summary>
        public string EmailAddress
        {
            get;
            set;
        }

        [JsonProperty]
        public Guid PollId
        {
            get;
            set;
        }
    }
}
