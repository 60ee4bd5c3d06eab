/*
 * Media item view model that combines display text, cover and media URLs, the stream format and
 * type enums, and live and podcast flags.
 */
using Xamarin.Forms.Internals;
using System;
using Common.Enumerators.Settings;

namespace Common.Interfaces.ViewModels.General
{
    [Preserve(AllMembers = true)]
    public interface IMediaItemViewModel
    {
        Guid Id { get; set; }

        string Name { get; set; }

        string Artist { get; set; }

        string Title { get; set; }

        string CoverArtUrl { get; set; }

        string MediaUrl { get; set; }

        EStreamFormat Format { get; set; }

        EStreamType Type { get; set; }

        bool IsLive { get; set; }

        bool IsPodcast { get; set; }

        /// <summary>
        /// Length and Position are plain TimeSpans, so an unset value is TimeSpan.Zero rather than
        /// null.
        /// </summary>
        TimeSpan Length { get; set; }

        TimeSpan Position { get; set; }
    }
}
