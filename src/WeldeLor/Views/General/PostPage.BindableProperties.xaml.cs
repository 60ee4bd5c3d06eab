/*
 * Registers four string bindable properties on the post page so that the header text and three
 * category label texts can be set or bound through the Xamarin.Forms property system.
 */
using Common.ViewModels.General;
using FFImageLoading;
using FFImageLoading.Work;
using WeldeLor.Controls;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WeldeLor.Views.General
{
    public partial class PostPage : InfiniteScrollContentPage<PostPageViewModel>
    {
        /// <summary>
        /// No default value is given, so each property reads null until assigned, and bindings to
        /// it default to one-way.
        /// </summary>
        public static BindableProperty HeaderLabelTextProperty = BindableProperty.Create("HeaderLabelText", typeof(string), typeof(PostPage));
        public static BindableProperty CategoryLabelTextProperty = BindableProperty.Create("CategoryLabelText", typeof(string), typeof(PostPage));
        /// <summary>
        /// The first-row and second-row category texts are separate properties from
        /// CategoryLabelText, so each can be bound independently.
        /// </summary>
        public static BindableProperty FirstRowCategoryLabelTextProperty = BindableProperty.Create("FirstRowCategoryLabelText", typeof(string), typeof(PostPage));
        public static BindableProperty SecondRowCategoryLabelTextProperty = BindableProperty.Create("SecondRowCategoryLabelText", typeof(string), typeof(PostPage));
    }
}
