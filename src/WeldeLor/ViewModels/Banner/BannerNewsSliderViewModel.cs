/*
 * Gives the banner base view model the NewsSlider position; everything else is inherited.
 */
namespace WeldeLor.ViewModels.Banner
{
    using Common.Enumerators.Banners;

    public class BannerNewsSliderViewModel : BannerBaseViewModel
    {
        public BannerNewsSliderViewModel()
            : base(BannerPosition.NewsSlider)
        {

        }
    }
}
