/*
 * Paged favorites query that carries a content type and a list of content ids. It sets the
 * From/Count window inherited from LazyLoadingRequest directly in its constructor.
 */
using System;
using System.Collections.Generic;
using Common.Enumerators.User;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class FavoritesRequest : LazyLoadingRequest
    {
        [JsonProperty]
        public EContentType? ContentType { get; set; }

        [JsonProperty]
        public List<Guid> ContentIds { get; set; }

        public FavoritesRequest() { }

        public FavoritesRequest(EContentType contentType, List<Guid> contentIds, int from, int count)
        {
            ContentType = contentType;
            ContentIds = contentIds;

            From = from;
            Count = count;
        }
    }
}
