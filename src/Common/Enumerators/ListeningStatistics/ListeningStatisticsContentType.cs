/*
 * Kinds of listened content, from Radio at 0 to Playlist at 3.
 */
namespace Common.Enumerators.ListeningStatistics
{
    public enum ListeningStatisticsContentType
    {
        Radio,

        Radiovision,

        Podcast,

        Playlist
    }
}
