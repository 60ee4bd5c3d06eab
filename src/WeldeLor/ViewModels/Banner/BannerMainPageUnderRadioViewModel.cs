/*
 * Gives the banner base view model the MainPageUnderRadio position; everything else is inherited.
 */
namespace WeldeLor.ViewModels.Banner
{
    using Common.Enumerators.Banners;

    public class BannerMainPageUnderRadioViewModel : BannerBaseViewModel
    {
        public BannerMainPageUnderRadioViewModel()
            : base(BannerPosition.MainPageUnderRadio)
        {

        }
    }
}
