/*
 * Post content data: a Guid id, slug, name, description, author, media, a nullable DateTimeOffset
 * date and an average reading time held as a nullable TimeSpan.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    [Preserve(AllMembers = true)]
    public interface IPostContentModel
    {
        public Guid ItemId { get; set; }

        public string Slug { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTimeOffset? Date { get; set; }

        public TimeSpan? AverageReadingTime { get; set; }
        
        public string Media { get; set; }

        public string Author { get; set; }
    }
}
