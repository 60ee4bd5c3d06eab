using ReactiveUI.XamForms;
using WeldeLor.ViewModels.Favorites;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;

namespace WeldeLor.Views.Favorites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        /// <summary>
        /// Builds the template for the list's load-more footer: a spinner that runs and shows only
        /// while the list reports IsBusy.
        /// </summary>
        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs once for each footer instance created, so each gets its own
            // indicator and bindings.
            return new DataTemplate(() =>
            {
                var indicator = new LoadMoreIndicator
                {
                    Color = (Color)Application.Current.Resources["PrimaryDarkColor"],
                    VerticalOptions = LayoutOptions.Center
                };
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: favoritePodcastAlbums));
                // IsVisible is bound as well as IsRunning so the footer takes no space when idle.
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: favoritePodcastAlbums));
                return indicator;
            });
        }
    }
}
