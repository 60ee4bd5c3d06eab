/*
 * Content kinds numbered from 0 for Channel to 4 for Playlists.
 */
namespace Common.Enumerators.User
{
    public enum EContentType
    {
        Channel,

        News,

        Podcasts,

        PodcastItems,

        Playlists
    }
}
