/*
 * Six banner size steps, from None at 0 up to ExtraLarge at 5.
 */
namespace  Common.Enumerators.Banners
{
    public enum BannerLayoutSize
    {
        None,

        ExtraSmall,

        Small,

        Medium,

        Large,

        ExtraLarge
    }
}
