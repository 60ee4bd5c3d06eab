/*
 * Paged news category query that adds an optional Id, Slug or Row to the inherited From/Count
 * window; each of these is omitted from the JSON when null.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class NewsCategoryRequest : LazyLoadingRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Row { get; set; }

        public NewsCategoryRequest() { }

        /// <summary>
        /// Sets only Row, so new NewsCategoryRequest(2, 0, 10) serializes Row, From and Count but
        /// no Id or Slug.
        /// </summary>
        public NewsCategoryRequest(int row, int from, int count)
        {
            Row = row;
            From = from;
            Count = count;
        }

        public NewsCategoryRequest(Guid? id, string slug, int from, int count)
        {
            Id = id;
            Slug = slug;

            From = from;
            Count = count;
        }
    }
}
