/*
 * Now-playing data tied to a radio by RadioId, with a read-only Id, four text fields, a Position
 * and a nullable LastUpdated time.
 */
using Xamarin.Forms.Internals;
using Newtonsoft.Json;
using System;

namespace Common.Interfaces.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public interface INowPlayingViewModel
    {
        Guid Id { get; }

        /// <summary>
        /// NullValueHandling.Ignore tells Json.NET to leave each of these four strings out when it
        /// is null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        string Artist { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        string Album { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        string Title { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        string CoverArtUrl { get; set; }

        Guid RadioId { get; set; }

        /// <summary>
        /// Position is an sbyte, so it can only hold values from -128 to 127.
        /// </summary>
        sbyte Position { get; set; }

        DateTime? LastUpdated { get; set; }
    }
}
