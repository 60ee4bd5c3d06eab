/*
 * Defines request bodies for JSON serialization. They cover a listening-statistic update, a
 * now-playing query, single-id playlist and podcast lookups, and a paged podcast-by-category query
 * built on LazyLoadingRequest.
 */
using System;
using Common.Enumerators.ListeningStatistics;
using Newtonsoft.Json;

namespace Common.Models.Requests
{
    public class UpdateListeningStatisticRequest
    {
        [JsonProperty]
        public ListeningStatisticsContentType ContentType { get; set; }

        [JsonProperty]
        public Guid ContentId { get; set; }

        [JsonProperty]
        public ListeningStatisticsSourceType Source { get; set; }

        public UpdateListeningStatisticRequest()
        {
        }

        public UpdateListeningStatisticRequest(ListeningStatisticsContentType contentType, Guid contentId, ListeningStatisticsSourceType source)
        {
            ContentType = contentType;
            ContentId = contentId;
            Source = source;
        }
    }

    /// <summary>
    /// A null RadioIds or FromUpdateTime is left out of the JSON entirely.
    /// </summary>
    public class NowPlayingRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.List<Guid> RadioIds { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? FromUpdateTime { get; set; }
    }

    public class PlaylistItemRequest
    {
        [JsonProperty]
        public Guid Id { get; set; }
    }

    public class PodcastItemRequest
    {
        [JsonProperty]
        public Guid Id { get; set; }
    }

    public class PodcastItemsByCategoryRequest : LazyLoadingRequest
    {
        [JsonProperty]
        public Guid CategoryId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug { get; set; }

        public PodcastItemsByCategoryRequest() { }

        /// <summary>
        /// A null categoryId becomes the default Guid, because CategoryId is non-nullable and
        /// always serialized; Slug is omitted when null.
        /// </summary>
        public PodcastItemsByCategoryRequest(Guid? categoryId, string slug, int from, int count)
        {
            CategoryId = categoryId.GetValueOrDefault();

            Slug = slug;

            From = from;
            Count = count;
        }
    }
}
