/*
 * Playlist data: a Guid id, slug, name, editor, media and a date that may be null.
 */
using System;

namespace Common.Interfaces.Models
{
    public interface IPlaylistModel
    {
        public Guid ItemId { get; set; }

        public string Slug { get; set; }

        public string Name { get; set; }

        public DateTimeOffset? Date { get; set; }

        public string Media { get; set; }

        public string Editor { get; set; }
    }
}
