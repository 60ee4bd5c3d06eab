/*
 * Poll sub-pages: None is -1, Main is 0 and the default, and Content is 1.
 */
namespace WeldeLor.Enumerators.General
{
    public enum EPollSubPage
    {
        None = -1,

        Main = 0,

        Content = 1
    }
}
