using System;
using Common.Enumerators.ListeningStatistics;
using Common.Interfaces.Models;
using Common.ViewModels.General;
using Newtonsoft.Json;

namespace Common.Models.Podcast
{
    /// <summary>
    /// Every nullable field with NullValueHandling.Ignore is dropped from the JSON when null, so
    /// readers must treat a missing field as unknown.
    /// </summary>
    public class PodcastContentModel : IPodcastContentModel
    {
        /// <summary>
        /// ItemId is a non-nullable Guid, so it is always written, as Guid.Empty when unset.
        /// </summary>
        [JsonProperty]
        public Guid ItemId { get; set; }

        [JsonProperty]
        public string Slug { get; set; }

        /// <summary>
        /// Name of the podcast.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Description of the podcast.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// The creation / release date of the podcast.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? Date { get; set; }

        /// <summary>
        /// The url to the blob media of the preview image.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media { get; set; }

        /// <summary>
        /// The url to the blob media of the preview audio.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Audio { get; set; }

        /// <summary>
        /// The artist who created the song.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Artist { get; set; }

        /// <summary>
        /// The size of the given media in bytes.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Size { get; set; }

        /// <summary>
        /// The circa length of the track in time span.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Length { get; set; }

        /// <summary>
        /// VideoUrl is omitted when null; GetEmbeddableVideoUrl turns a watch or short link into an
        /// embed link.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string VideoUrl { get; set; }

        #region -- IAudioItemModel implementation --

        /// <summary>
        /// No JsonProperty attribute here, unlike the fields above.
        /// </summary>
        public bool IsAuthenticationRequired { get; set; }

        #endregion
    }
}
