/*
 * Podcast category list entry with a Guid id, slug, media, name, artist and an integer Order that
 * may be null.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public interface IPodcastCategoryViewModel
    {
        Guid ItemId { get; set; }

        string Slug { get; set; }

        string Media { get; set; }

        string Name { get; set; }

        string Artist { get; set; }

        int? Order { get; set; }
    }
}
