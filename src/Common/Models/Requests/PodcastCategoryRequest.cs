/*
 * Request that carries one podcast category id, which is always serialized.
 */
using System;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class PodcastCategoryRequest
    {
        [JsonProperty]
        public Guid CategoryId { get; set; }

        public PodcastCategoryRequest() { }

        public PodcastCategoryRequest(Guid categoryId)
        {
            CategoryId = categoryId;
        }
    }
}
