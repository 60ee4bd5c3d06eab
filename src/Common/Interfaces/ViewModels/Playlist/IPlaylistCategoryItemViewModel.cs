/*
 * Playlist category entry with a Guid id, name, slug and an integer Order that cannot be null.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.Playlist
{
    [Preserve(AllMembers = true)]
    public interface IPlaylistCategoryItemViewModel
    {
        Guid ItemId { get; set; }

        string Name { get; set; }

        string Slug { get; set; }

        int Order { get; set; }
    }
}
