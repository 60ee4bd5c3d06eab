/*
 * Supplies the favorites podcast list with a binding to the loaded favorite albums and an item
 * template whose views can still reach this page's binding context.
 */
using Common.Constants;
using Common.ViewModels.Podcast;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI.XamForms;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.Views.Podcasts;

namespace WeldeLor.Views.Favorites
{
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        /// <summary>
        /// Resolved against the current binding context, stepping through Loader, then Result, then
        /// FavoriteAlbums.
        /// </summary>
        private const string FavoriteAlbumsPath = "Loader.Result.FavoriteAlbums";

        private static Binding CreateFavoriteAlbumsBinding()
        {
            return new Binding(FavoriteAlbumsPath);
        }

        private DataTemplate CreatePodcastItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var podcastItem = new PodcastListItemAudioView
                {
                    StyleId = "podcastItem"
                };

                // Each item's own context is its list element, so this source binding passes along
                // the page's context as well.
                podcastItem.SetBinding(
                    PodcastListItemAudioView.ParentBindingContextProperty,
                    new Binding(nameof(BindingContext), source: this));

                return podcastItem;
            });
        }
    }
}
