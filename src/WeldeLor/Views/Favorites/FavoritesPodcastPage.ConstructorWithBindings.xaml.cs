/*
 * Binds a Xamarin.Forms view to its view model and turns list taps into MessagingCenter messages.
 * A task loader is bound to the view model's Loader, and three Syncfusion lists are bound to
 * collections on the loader's Result and to matching load-more commands. The constructor builds
 * the XAML first so that the named controls exist before bindings are set. Each selection handler
 * takes the selected item, clears the selection and sends the item under a command type.
 */
using WeldeLor.Constant.Enum;
using WeldeLor.Extensions;
using WeldeLor.ViewModels.Favorites;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.XamForms;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Syncfusion.ListView.XForms;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        public FavoritesPodcastPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the named controls are only assigned
            // there.
            SetBindings();
        }

        void SetBindings()
        {
            taskLoaderView.SetBinding(Sharpnado.TaskLoaderView.TaskLoaderView.TaskLoaderNotifierProperty, "Loader");

            // Paths resolve against BindingContext through Loader.Result, so a list shows items
            // only once Result holds that collection.
            podcastAudioList.SetBinding(SfListView.ItemsSourceProperty, "Loader.Result.ContinueListeningItems");
            podcastAudioList.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreContinueListeningItemsCommand");

            favoritePodcastEpisodes.SetBinding(SfListView.ItemsSourceProperty, "Loader.Result.FavoriteItems");
            favoritePodcastEpisodes.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreFavoriteItemsCommand");

            favoritePodcastAlbums.SetBinding(SfListView.ItemsSourceProperty, "Loader.Result.FavoriteAlbums");
            favoritePodcastAlbums.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreFavoriteAlbumsCommand");
        }

        void OnListViewLoaded(System.Object sender, Syncfusion.ListView.XForms.ListViewLoadedEventArgs e)
        {
            // Comparing first skips a needless assignment when the list already uses the app's
            // BackgroundColor resource.
            if (e.ListView.BackgroundColor != (Color)Application.Current.Resources["BackgroundColor"])
            {
                e.ListView.BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];
            };
        }

        void podcastAlbumsList_SelectionChanged(System.Object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = podcastAudioList.SelectedItem as WeldeLor.Common.ViewModels.Podcast.PodcastItemAudioViewModel;
            // Clearing the selection lets the same row be tapped again; if the selection is not
            // that type, the cast gives null and null is still sent.
            podcastAudioList.SelectedItem = null;
            
            MessagingCenter.Send(item, CommandType.PlayPodcastItemFromBottomCommand);
        }

        void favoritePodcastEpisodes_SelectionChanged(System.Object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = favoritePodcastEpisodes.SelectedItem as WeldeLor.Common.ViewModels.Podcast.PodcastItemAudioViewModel;
            favoritePodcastEpisodes.SelectedItem = null;

            MessagingCenter.Send(item, CommandType.PlayPodcastItemFromBottomCommand);
        }

        void favoritePodcastAlbums_SelectionChanged(System.Object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = favoritePodcastAlbums.SelectedItem as WeldeLor.Common.ViewModels.Podcast.PodcastCategoryViewModel;
            favoritePodcastAlbums.SelectedItem = null;

            // Album taps send a detail-page command rather than a play command.
            MessagingCenter.Send(item, CommandType.ShowPodcastAlbumDetailPageCommand);
        }
    }
}
