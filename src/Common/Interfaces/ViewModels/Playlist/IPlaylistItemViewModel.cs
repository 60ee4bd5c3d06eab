/*
 * Playlist item view model with text fields, media and a CategoryId Guid; its Date is a nullable
 * DateTime, while IPlaylistModel uses DateTimeOffset.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.Playlist
{
    [Preserve(AllMembers = true)]
    public interface IPlaylistItemViewModel
    {
        Guid ItemId { get; set; }

        string Slug { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        string Editor { get; set; }

        Guid CategoryId { get; set; }

        DateTime? Date { get; set; }

        string Media { get; set; }
    }
}
