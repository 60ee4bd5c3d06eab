/*
 * Podcast content data that adds a slug, a description, a size held as a string, and a nullable
 * date and length to the IAudioItemModel members.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    [Preserve(AllMembers = true)]
    public interface IPodcastContentModel : IAudioItemModel
    {
        public string Slug { get; set; }

        public DateTimeOffset? Date { get; set; }

        public string Description { get; set; }        

        public string Size { get; set; }

        public TimeSpan? Length { get; set; }
    }
}
