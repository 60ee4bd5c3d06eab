/*
 * Request that names one favorite by content type and id. Both members are nullable and are
 * written to the JSON as null when left unset.
 */
using System;
using Common.Enumerators.User;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class FavoritesModifyRequest
    {
        [JsonProperty]
        public EContentType? ContentType { get; set; }

        [JsonProperty]
        public Guid? ContentId { get; set; }

        public FavoritesModifyRequest() { }

        public FavoritesModifyRequest(EContentType contentType, Guid contentId)
        {
            ContentType = contentType;
            ContentId = contentId;
        }
    }
}
