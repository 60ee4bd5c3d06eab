/*
 * Fills the header, category and both category-row labels of the shared post page with the
 * localized news texts.
 */
using Common.Models.Requests;
using Common.ViewModels.General;
using Microsoft.AppCenter.Crashes;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.ViewModels;
using WeldeLor.ViewModels.General;
using PanCardView.Controls;
using ReactiveUI;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.News
{
    public class NewsPageViewModel : PostPageViewModel
    {
        public NewsPageViewModel()
        {
        }

        /// <summary>
        /// Unlike the marketing variant, this override also sets both category-row label texts.
        /// </summary>
        public override void SetupUI()
        {
            HeaderLabelText = Common.Constants.Language.Current.NewsFeatured;
            CategoryLabelText = Common.Constants.Language.Current.NewsCategory;
            FirstRowCategoryLabelText = Common.Constants.Language.Current.NewsFirstRowCategories;
            SecondRowCategoryLabelText = Common.Constants.Language.Current.NewsSecondRowCategories;
        }
    }
}
