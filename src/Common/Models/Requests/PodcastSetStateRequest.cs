/*
 * Saves a playback position for one podcast. A null id becomes the default Guid, and Position, a
 * double, is always written.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class PodcastSetStateRequest
    {
        [JsonProperty]
        public Guid PodcastId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double Position { get; set; }

        public PodcastSetStateRequest() { }

        public PodcastSetStateRequest(Guid? podcastId, double position)
        {
            PodcastId = podcastId.GetValueOrDefault();
            Position = position;
        }
    }
}
