/*
 * Sets the localized header and category label texts for the marketing variant of the shared post
 * page; everything else comes from PostPageViewModel.
 */
using Common.ViewModels.General;
using WeldeLor.ViewModels.General;

namespace WeldeLor.ViewModels.News
{
    public class MarketingPageViewModel : PostPageViewModel
    {
        public MarketingPageViewModel()
        {
        }

        public override void SetupUI()
        {
            HeaderLabelText = Common.Constants.Language.Current.MarketingFeatured;
            CategoryLabelText = Common.Constants.Language.Current.MarketingCategories;
        }
    }
}
