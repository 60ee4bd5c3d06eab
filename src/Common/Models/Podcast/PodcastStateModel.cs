/*
 * Stores a saved playback position for one podcast and when it was last updated.
 */
using System;
namespace Common.Models.Podcast
{
    public class PodcastStateModel
    {
        public Guid PodcastId { get; set; }
        public double Position { get; set; }
        public DateTime LastUpdated { get; set; }
    }
}
