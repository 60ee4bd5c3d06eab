/*
 * Two-state banner status: Inactive is 0 and the default, and Active is 1.
 */
namespace  Common.Enumerators.Banners
{
    public enum BannerStatus
    {
        Inactive,

        Active
    }
}
