/*
 * Two banner action kinds: View is 0 and the default, and Click is 1.
 */
namespace  Common.Enumerators.Banners
{
    public enum BannerActionType
    {
        View,

        Click
    }
}
