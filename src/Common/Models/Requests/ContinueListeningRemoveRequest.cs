/*
 * Request naming content to remove from continue listening; ContentId is serialized even when it
 * is null.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class ContinueListeningRemoveRequest
    {
        [JsonProperty]
        public Guid? ContentId { get; set; }

        public ContinueListeningRemoveRequest() { }

        public ContinueListeningRemoveRequest(Guid contentId)
        {
            ContentId = contentId;
        }
    }
}
