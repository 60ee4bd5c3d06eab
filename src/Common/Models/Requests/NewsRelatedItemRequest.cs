/*
 * Paged request for news related to one item, addressed by Id and Slug; either is left out of the
 * JSON when null.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class NewsRelatedItemRequest : LazyLoadingRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug { get; set; }

        public NewsRelatedItemRequest() { }

        public NewsRelatedItemRequest(Guid? id, string slug, int from, int count)
        {
            Id = id;
            Slug = slug;

            From = from;
            Count = count;
        }
    }
}
