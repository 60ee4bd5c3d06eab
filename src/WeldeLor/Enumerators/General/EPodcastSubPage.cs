/*
 * Podcast sub-pages; None is -1, so Main at 0 is the default.
 */
namespace WeldeLor.Enumerators.General
{
    public enum EPodcastSubPage
    {
        None = -1,

        Main = 0,

        Album = 1,

        Content = 2
    }
}
