/*
 * Gives the banner base view model the Sticky position; everything else is inherited.
 */
namespace WeldeLor.ViewModels.Banner
{
    using Common.Enumerators.Banners;

    public class BannerStickyViewModel : BannerBaseViewModel
    {
        public BannerStickyViewModel()
            : base(BannerPosition.Sticky)
        {

        }
    }
}
