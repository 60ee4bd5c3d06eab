/*
 * Holds, inside the partial infinite-scroll post page, ready-made bindings to the properties of
 * each post list item view model.
 */
using Xamarin.Forms;
using Common.ViewModels.General;

namespace WeldeLor.Views.General {
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\General\\PostPage.xaml")]
    public partial class PostPage : WeldeLor.Controls.InfiniteScrollContentPage<WeldeLor.ViewModels.General.PostPageViewModel> {
        /// <summary>
        /// Each property builds a new Binding on every read, so no binding object is shared between
        /// targets, and nameof keeps every path in step with the item's property names.
        /// </summary>
        private static class PostItemBindings {
            public static BindingBase Media => new Binding(nameof(PostListItemViewModel.Media));

            public static BindingBase IsVideoAssigned => new Binding(nameof(PostListItemViewModel.IsVideoAssigned));

            public static BindingBase Name => new Binding(nameof(PostListItemViewModel.Name));

            public static BindingBase Author => new Binding(nameof(PostListItemViewModel.Author));

            public static BindingBase Date => new Binding(nameof(PostListItemViewModel.Date));

            public static BindingBase AverageReadingTime => new Binding(nameof(PostListItemViewModel.AverageReadingTime));
        }
    }
}
