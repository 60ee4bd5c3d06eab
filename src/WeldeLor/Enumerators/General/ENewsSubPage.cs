/*
 * News sub-pages; None is -1, which makes Main the zero default.
 */
namespace WeldeLor.Enumerators.General
{
    public enum ENewsSubPage
    {
        None = -1,

        Main = 0,

        ByCategories = 1,

        Content = 2
    }
}
