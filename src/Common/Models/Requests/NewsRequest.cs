/*
 * Paged news query with an optional category. The from/count constructor leaves CategoryId null,
 * which is still written as null.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class NewsRequest : LazyLoadingRequest
    {
        [JsonProperty]
        public Guid? CategoryId { get; set; }

        public NewsRequest() { }

        public NewsRequest(int from, int count) : base(from, count) { }

        public NewsRequest(Guid categoryId, int from, int count)
        {
            CategoryId = categoryId;

            From = from;
            Count = count;
        }
    }
}
