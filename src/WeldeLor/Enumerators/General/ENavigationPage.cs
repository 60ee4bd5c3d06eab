/*
 * Top-level pages numbered 0 to 8, with None at -1, which makes Channels the zero default.
 */
namespace WeldeLor.Enumerators.General
{
    public enum ENavigationPage
    {
        None = -1,

        Channels = 0,

        Playlists = 1,

        Podcasts = 2,

        News = 3,

        Marketing = 4,

        Favorites = 5,

        Poll = 6,

        Clubcard = 7,

        Settings = 8
    }
}
