/*
 * Five banner placement values, numbered from 0 for Sticky to 4 for InContent.
 */
namespace  Common.Enumerators.Banners
{
    public enum BannerPosition
    {
        Sticky,

        PageTop,

        MainPageUnderRadio,

        NewsSlider,

        InContent
    }
}
