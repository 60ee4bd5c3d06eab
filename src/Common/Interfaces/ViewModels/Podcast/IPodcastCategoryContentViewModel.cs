/*
 * Podcast category details that repeat the IPodcastCategoryModel members and add AudioItems, a
 * List of the concrete PodcastItemAudioViewModel class rather than of an interface.
 */
using Xamarin.Forms.Internals;
using Common.ViewModels.Podcast;
using System;
using System.Collections.Generic;

namespace Common.Interfaces.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public interface IPodcastCategoryContentViewModel
    {
        Guid ItemId { get; set; }

        string Slug { get; set; }

        string Media { get; set; }

        string Name { get; set; }

        string Artist { get; set; }

        DateTimeOffset? Date { get; set; }

        string Description { get; set; }

        List<PodcastItemAudioViewModel> AudioItems { get; set; }
    }
}
