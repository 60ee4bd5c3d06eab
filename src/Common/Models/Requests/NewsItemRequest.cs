/*
 * Identifies one news item by id and optional slug. NewsItemRequest(id) sends only Id, because a
 * null Slug is omitted.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class NewsItemRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug { get; set; }

        public NewsItemRequest() { }

        public NewsItemRequest(Guid? id, string slug = null)
        {
            Id = id;
            Slug = slug;
        }
    }
}
