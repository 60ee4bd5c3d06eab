/*
 * Podcast category data with a Guid id, slug, media, name, artist, description and a nullable
 * DateTimeOffset date; Preserve keeps all members through linking.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    [Preserve(AllMembers = true)]
    public interface IPodcastCategoryModel
    {
        public Guid ItemId { get; set; }

        public string Slug { get; set; }

        public string Media { get; set; }

        public string Name { get; set; }

        public string Artist { get; set; }

        public DateTimeOffset? Date { get; set; }

        public string Description { get; set; }
    }
}
