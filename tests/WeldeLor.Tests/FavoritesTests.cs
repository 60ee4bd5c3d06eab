/*
 * Checks favourites end to end against the demo user's lists in the server's ApiServer.Store.
 * Entries are seeded and checked under the store's Gate lock, and the app is driven through the
 * favourites pages, their list views and the content pages' favourite toggles. Each Favorites
 * entry is an id, a content type and a content id; these tests use type 0 for channels, 1 for news
 * posts, 2 for podcast albums, 3 for episodes and 4 for playlists. Every test logs out and clears
 * the server lists in finally, so the next test starts empty.
 */
using System;
using System.Linq;
using MediaManager;
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.Favorites;
using WeldeLor.Views.Radios;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;
using Store = ApiServer.Store;
using User = ApiServer.User;

namespace WeldeLor.Tests
{
    /// <summary>Favourites added from the content, listed on the favourites pages and removed.</summary>
    [Collection("app")]
    public class FavoritesTests
    {
        readonly Station station;

        public FavoritesTests(Station station) => this.station = station;

        /// <summary>
        /// Yields the element and then all its logical descendants, depth first.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Element> Walk(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Walk));

        /// <summary>
        /// The user is looked up anew on each access; callers take the store's Gate around any use
        /// of its lists.
        /// </summary>
        User Demo => station.Server.Services.GetService<Store>().UserByEmail("demo@example.com");

        [Fact]
        public void AChannelMarkedFavouriteAndAPostBookmarkedAreListedOnTheFavouritesPagesAndRemovedThere()
        {
            var store = station.Server.Services.GetService<Store>();
            // A news post seeded as a favourite (type 1) gives the news tab one bookmarked item
            // later in the test.
            lock (store.Gate) Demo.Favorites.Add((Guid.NewGuid(), 1, Guid.Parse("42000000-0000-0000-0000-000000000002")));
            var start = station.StartOnStartPage();
            Station.LogIn();
            try
            {
                Station.OpenTab(start, ENavigationPage.Channels);
                Station.OnMain(() => 0);
                var shown = Station.Shown(Application.Current);
                var radios = (RadiosPageViewModel)Station.Find<RadiosPage>(shown).BindingContext;
                Station.WaitFor(() => radios.RadioItems?.Count > 0, "the channels");
                var channel = radios.RadioItems.Single(r => r.Name == "Radio Two");
                // Marking is allowed only once the favourite state has loaded for the logged-in
                // user, and no change may still be in flight.
                Station.WaitFor(() => channel.Favorite.CanMarkAsFavorite && !channel.Favorite.IsFavoriteChangeInProgress, "the favourite state");
                Station.Execute(channel.Favorite.FavoriteCommand);
                Station.WaitFor(() => channel.Favorite.IsFavorite && !channel.Favorite.IsFavoriteChangeInProgress, "the channel marked favourite");
                // The server now holds the channel as a type 0 favourite.
                lock (store.Gate) Assert.Contains(Demo.Favorites, f => f.Type == 0 && f.ContentId == channel.Id);

                Station.Execute(start.FavoritesButtonCommand);
                Station.OnMain(() => 0);
                var page = Station.Find<FavoritesRadiosPage>(shown);
                Assert.NotNull(page);
                var favorites = start.FavoritesPageViewModel.RadiosPageInstance;
                Station.WaitFor(() => favorites.Loader.Result?.FavoriteRadios?.Count == 1, "the favourite channels");
                Station.WaitFor(() => Program.Describe(page).Contains("Radio Two"), "the favourite channel shown");

                // Tapping the favourite switches to the Channels tab and selects that channel
                // there.
                Station.OnMain(() => { Station.Find<SfListView>(page).TapItem(favorites.Loader.Result.FavoriteRadios[0]); return 0; });
                Station.WaitFor(() => start.SelectedNavigationPage == ENavigationPage.Channels && radios.SelectedRadio?.Name == "Radio Two", "the tapped channel selected");
                Station.Execute(start.FavoritesButtonCommand);
                Station.WaitFor(() => !channel.Favorite.IsFavoriteChangeInProgress && favorites.Loader.Result?.FavoriteRadios?.Count == 1, "the favourites again");
                Station.Execute(favorites.RadioItemFavoriteCommand, favorites.Loader.Result.FavoriteRadios[0]);
                // The wait uses "not 1" because, once the only favourite is removed, the result
                // may be empty or null.
                Station.WaitFor(() => favorites.Loader.Result?.FavoriteRadios?.Count != 1, "the channel removed");
                Station.WaitFor(() => { lock (store.Gate) return !Demo.Favorites.Any(f => f.Type == 0); }, "the channel removed on the server");
                // The channel's own toggle on the Channels tab follows the removal made on the
                // favourites page.
                Station.WaitFor(() => !channel.Favorite.IsFavorite, "the channel unmarked");

                // The news tab lists the post bookmarked elsewhere and its bookmark command removes it.
                Station.OnMain(() => start.FavoritesPageViewModel.SelectedPageIndex = 3);
                Station.OnMain(() => 0);
                var newsPage = Station.Find<FavoritesNewsPage>(shown);
                var news = start.FavoritesPageViewModel.NewsPageInstance;
                Station.WaitFor(() => news.Loader.Result?.BookmarkedNewsItems?.Count == 1, "the bookmarked news");
                Station.WaitFor(() => Program.Describe(newsPage).Contains("Tour dates announced"), "the bookmarked post shown");
                Station.Execute(news.BookmarkCommand, news.Loader.Result.BookmarkedNewsItems[0]);
                Station.WaitFor(() => news.Loader.Result?.BookmarkedNewsItems?.Any() != true, "the bookmark removed");
                // Both favourites are gone from the server: the channel and the bookmarked post.
                lock (store.Gate) Assert.Empty(Demo.Favorites);
            }
            finally
            {
                Station.LogOut();
                lock (store.Gate) Demo.Favorites.Clear();
            }
        }

        [Fact]
        public void ThePodcastFavouritesPagePagesContinueListeningByThreeAndASwipeRemovesAnItem()
        {
            var start = station.StartOnStartPage();
            Station.LogIn();
            var store = station.Server.Services.GetService<Store>();
            // The ids end in the digits 1 to 4, built by appending one digit to a fixed prefix.
            var episodes = Enumerable.Range(1, 4).Select(i => Guid.Parse("31000000-0000-0000-0000-00000000000" + i)).ToList();
            lock (store.Gate)
            {
                // Each episode is at 60 s and was last heard i − 10 minutes ago, so episode 4 (−6
                // min) is the newest and episode 1 (−9 min) the oldest; newest first this gives
                // Tech Talk #2, Tech Talk #1, Morning #2, Morning #1.
                for (var i = 0; i < 4; i++) Demo.PodcastStates[episodes[i]] = (60, DateTime.UtcNow.AddMinutes(i - 10));
                // The third episode, Tech Talk #1, is a favourite item (type 3), and the album
                // below is a favourite album (type 2).
                Demo.Favorites.Add((Guid.NewGuid(), 3, episodes[2]));
                Demo.Favorites.Add((Guid.NewGuid(), 2, Guid.Parse("30000000-0000-0000-0000-000000000001")));
            }
            try
            {
                Station.Execute(start.FavoritesButtonCommand);
                Station.OnMain(() => start.FavoritesPageViewModel.SelectedPageIndex = 2);
                Station.OnMain(() => 0);
                var page = Station.Find<FavoritesPodcastPage>(Station.Shown(Application.Current));
                Assert.NotNull(page);
                var vm = start.FavoritesPageViewModel.PodcastPageInstance;
                // Continue listening comes in pages of three, so the first page stops before
                // Morning #1.
                Station.WaitFor(() => vm.Loader.Result?.ContinueListeningItems?.Count == 3, "the first page of continue listening");
                Assert.Equal(new[] { "Tech Talk #2", "Tech Talk #1", "Morning #2" }, vm.Loader.Result.ContinueListeningItems.Select(e => e.Name));
                Assert.Equal(new[] { "Tech Talk #1" }, vm.Loader.Result.FavoriteItems.Select(e => e.Name));
                Assert.Equal(new[] { "Morning Show" }, vm.Loader.Result.FavoriteAlbums.Select(a => a.Name));

                var list = Station.OnMain(() => page.FindByName<SfListView>("podcastAudioList"));
                Station.OnMain(() => { list.LoadMore(); return 0; });
                Station.WaitFor(() => vm.Loader.Result.ContinueListeningItems.Count == 4, "the next page");
                Station.WaitFor(() => Program.Describe(page).Contains("Morning #1"), "the last item shown");

                // SwipeItem returns the swiped row's view, which holds the delete button.
                var swiped = Station.OnMain(() => list.SwipeItem(vm.Loader.Result.ContinueListeningItems[0]));
                var delete = Station.Find<SfButton>(swiped);
                Station.OnMain(() => { delete.SendClicked(); return 0; });
                Station.WaitFor(() => vm.Loader.Result.ContinueListeningItems.Count == 3, "the item removed");
                Assert.DoesNotContain(vm.Loader.Result.ContinueListeningItems, e => e.Name == "Tech Talk #2");
                // Deleting hides the episode from continue listening on the server rather than
                // dropping its state.
                lock (store.Gate) Assert.Contains(episodes[3], Demo.HiddenFromContinue);

                // A tap on a continue-listening cover plays the episode from its place and opens it.
                var item = vm.Loader.Result.ContinueListeningItems.Single(e => e.Name == "Tech Talk #1");
                // The cover button is found by the item set as its CommandParameter.
                Station.OnMain(() => { Walk(list).OfType<SfButton>().First(b => b.CommandParameter == item).SendClicked(); return 0; });
                Station.WaitFor(() => CrossMediaManager.Current.Queue.Current?.Title == "Tech Talk #1" && CrossMediaManager.Current.IsPlaying(), "the episode playing");
                // Playback starts at or after the 60 s seeded for the episode.
                Assert.True(CrossMediaManager.Current.Position.TotalSeconds >= 60);
                Station.WaitFor(() => start.PodcastContentPageViewModel?.Name == "Tech Talk #1", "the episode opened");
                Station.Execute(start.BackButtonCommand);
            }
            finally
            {
                // The audio is stopped on the main thread and waited for, so no episode keeps
                // playing into later tests.
                Station.OnMain(() => ViewModelLocator.ResolveService<IAudioService>().StopAsync()).Wait();
                Station.LogOut();
                lock (store.Gate) { Demo.PodcastStates.Clear(); Demo.HiddenFromContinue.Clear(); Demo.Favorites.Clear(); }
            }
        }

        [Fact]
        public void AContentPageShowsTheServersFavouriteStateAndItsToggleKeepsTheFavouritesListInStep()
        {
            var chill = Guid.Parse("21000000-0000-0000-0000-000000000001");
            var store = station.Server.Services.GetService<Store>();
            lock (store.Gate) Demo.Favorites.Add((Guid.NewGuid(), 4, chill));
            var start = station.StartOnStartPage();
            Station.LogIn();
            try
            {
                Station.Execute(start.FavoritesButtonCommand);
                // The favourites page indexes used here are 1 for playlists, 2 for podcasts and 3
                // for news.
                Station.OnMain(() => start.FavoritesPageViewModel.SelectedPageIndex = 1);
                Station.OnMain(() => 0);
                var page = Station.Find<FavoritesPlaylistPage>(Station.Shown(Application.Current));
                var favorites = start.FavoritesPageViewModel.PlaylistPageInstance;
                Station.WaitFor(() => favorites.Loader.Result?.FavoritePlaylistItems?.Count == 1, "the favourite playlists");
                Station.WaitFor(() => Program.Describe(page).Contains("Chill"), "the favourite playlist shown");

                Station.OnMain(() => { Station.Find<SfListView>(page).TapItem(favorites.Loader.Result.FavoritePlaylistItems[0]); return 0; });
                Station.WaitFor(() => start.PlaylistContentPageViewModel?.Favorite.IsFavorite == true && !start.PlaylistContentPageViewModel.Favorite.IsFavoriteChangeInProgress, "the playlist shown as favourite");
                var favorite = start.PlaylistContentPageViewModel.Favorite;
                Station.Execute(favorite.FavoriteCommand);
                // Removing the only favourite leaves the list's result null rather than an empty
                // list.
                Station.WaitFor(() => !favorite.IsFavorite && !favorite.IsFavoriteChangeInProgress && favorites.Loader.Result == null, "the favourite removed and the list emptied");
                lock (store.Gate) Assert.Empty(Demo.Favorites);
                Station.Execute(favorite.FavoriteCommand);
                // Marking it again reloads the favourites list with the playlist.
                Station.WaitFor(() => favorites.Loader.Result?.FavoritePlaylistItems?.Count == 1, "the list reloaded with the favourite");
                lock (store.Gate) Assert.Single(Demo.Favorites, f => f.Type == 4 && f.ContentId == chill);

                Station.LogOut();
                // After log-out the toggle can no longer mark, so the command below changes
                // neither the state shown nor the server.
                Station.WaitFor(() => !favorite.CanMarkAsFavorite, "marking switched off");
                Station.Execute(favorite.FavoriteCommand);
                Assert.True(favorite.IsFavorite);
                lock (store.Gate) Assert.Single(Demo.Favorites);
                Station.Execute(start.BackButtonCommand);
            }
            finally
            {
                Station.LogOut();
                lock (store.Gate) Demo.Favorites.Clear();
            }
        }
    }
}
