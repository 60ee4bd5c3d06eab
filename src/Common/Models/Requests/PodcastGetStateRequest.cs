/*
 * Request listing podcast ids whose saved state is wanted; a null list is written as null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class PodcastGetStateRequest
    {
        [JsonProperty]
        public List<Guid> PodcastIds { get; set; }

        public PodcastGetStateRequest() { }

        public PodcastGetStateRequest(List<Guid> podcastIds)
        {
            PodcastIds = podcastIds;
        }
    }
}
