/*
 * Tests the news tab against the seeded API server. The tests move through the real view models
 * and find the rendered Xamarin.Forms elements by walking the logical tree from a root. Walk gives
 * that tree depth-first with the root first, and Tap, ItemView and PageOf all search its output.
 * The tests cover the news home lists, a category's posts, one post with its related posts and
 * share output, paging, the login-gated bookmark, and the way the radio and a post's video stop
 * each other. The paging test adds posts to the store's seed data and removes them again in
 * finally, so other tests see the same data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Common.ViewModels.General;
using MediaManager;
using MediaManager.Player;
using Syncfusion.ListView.XForms;
using Syncfusion.SfRotator.XForms;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using WeldeLor.Views;
using WeldeLor.Views.General;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The news tab, a category's posts, a post with its related posts, bookmark and share.</summary>
    [Collection("app")]
    public class NewsTests
    {
        /// <summary>
        /// The shared "app" fixture; it gives access to the host server and the start page.
        /// </summary>
        readonly Station station;

        public NewsTests(Station station) => this.station = station;

        /// <summary>A tap on an item's view: runs the first tap gesture command under it.</summary>
        internal static void Tap(Element view) => Station.OnMain(() =>
        {
            // Walk yields the view before its children, so the first tap recognizer found is the
            // one nearest the given view; First throws when there is none.
            var tap = Walk(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First();
            tap.Command.Execute(tap.CommandParameter);
            return true;
        });

        /// <summary>
        /// Null when no item view shows a post of that name; items whose binding context is not a
        /// post item are skipped by the as cast.
        /// </summary>
        static PostListItemView ItemView(Element page, string name) => Station.OnMain(() =>
            Walk(page).OfType<PostListItemView>().FirstOrDefault(v => (v.BindingContext as PostListItemViewModel)?.Name == name));

        /// <summary>The element of type T under the root that shows the given view model (news and marketing share page types).</summary>
        internal static T PageOf<T>(Element root, object viewModel) where T : Element =>
            Station.OnMain(() => Walk(root).OfType<T>().FirstOrDefault(p => p.BindingContext == viewModel && viewModel != null));

        /// <summary>The featured post tapped in the slider of the news or marketing home; returns the slider.</summary>
        internal static SfRotator TapFeatured(PostPageViewModel home, string name)
        {
            // Single throws unless exactly one featured post has the name, so the test fails early
            // on duplicate or missing names.
            Station.WaitFor(() => home.FeaturedStories?.Count > 0, "the featured posts");
            SfRotator rotator = null;
            // The assignment inside the condition keeps the rotator found by the last successful
            // check for use after the wait.
            Station.WaitFor(() => PageOf<PostPage>(Station.Shown(Application.Current), home) is PostPage page && (rotator = Station.Find<SfRotator>(page)) != null, "the featured posts shown");
            // The slider is moved to the post first; the tap that follows then opens the selected
            // slide.
            Station.OnMain(() => rotator.SelectedIndex = home.FeaturedStories.IndexOf(home.FeaturedStories.Single(p => p.Name == name)));
            Tap(rotator);
            return rotator;
        }

        /// <summary>
        /// Recursion through LogicalChildren; the root element itself is the first item.
        /// </summary>
        static IEnumerable<Element> Walk(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Walk));

        [Fact]
        public void NewsTabListsFeaturedCategoriesLatestAndOpensAPostWithItsRelatedPosts()
        {
            Station.LogOut();
            var start = station.StartOnStartPage();
            Station.OpenTab(start, ENavigationPage.News);
            // Back to the news home from pages that earlier tests opened (the start page's view model lives on).
            for (var i = 0; i < 50 && start.SelectedNewsSubPage != ENewsSubPage.Main; i++)
            {
                // Each back step can leave the tab, so the news tab is opened again before the
                // loop checks the sub-page. The loop stops after 50 steps so it cannot run
                // forever.
                Station.Execute(start.BackButtonCommand);
                Station.OpenTab(start, ENavigationPage.News);
            }
            var news = start.NewsPageViewModel;
            // All four lists load on their own, so the wait covers each one before the order
            // checks below.
            Station.WaitFor(() => news.FeaturedStories?.Count > 0 && news.FirstRowCategories?.Count > 0 && news.SecondRowCategories?.Count > 0 && news.LatestStories?.Count > 0, "the news home");
            Assert.Equal(new[] { "A new album is out", "Win concert tickets", "City festival this weekend" }, news.FeaturedStories.Select(p => p.Name));
            Assert.Equal(new[] { "Music", "Local" }, news.FirstRowCategories.Select(c => c.Name));
            Assert.Equal(new[] { "Interviews", "Promotions" }, news.SecondRowCategories.Select(c => c.Name));
            // Only the first three latest posts are checked, newest first.
            Assert.Equal(new[] { "A new album is out", "Tour dates announced", "Win concert tickets" }, news.LatestStories.Take(3).Select(p => p.Name));
            var shown = Station.Shown(Application.Current);
            PostPage home = null;
            // The page is shown only once its text includes both the second-row category and a
            // later item, which means the lists have rendered.
            Station.WaitFor(() => (home = PageOf<PostPage>(shown, news)) != null && Program.Describe(home).Contains("Interviews") && Program.Describe(home).Contains("Coffee for members"), "the news home shown");

            // The tap goes through the list view itself, not the command, and picks the second
            // first-row category, "Local".
            Station.OnMain(() => { Station.Find<SfListView>(home).TapItem(news.FirstRowCategories[1]); return true; });
            Station.WaitFor(() => start.NewsListByCategoryPageViewModel?.Name == "Local" && start.NewsListByCategoryPageViewModel.RelatedStories?.Count > 0, "the category");
            Assert.Equal(ENewsSubPage.ByCategories, start.SelectedNewsSubPage);
            Assert.Equal(new[] { "Tour dates announced", "City festival this weekend" }, start.NewsListByCategoryPageViewModel.RelatedStories.Select(p => p.Name));
            PostListByCategoryPage category = null;
            // Waiting for the post's item view makes sure the list has rendered before Tap looks
            // for it.
            Station.WaitFor(() => (category = PageOf<PostListByCategoryPage>(shown, start.NewsListByCategoryPageViewModel)) != null
                && ItemView(category, "Tour dates announced") != null, "the category's posts shown");

            Tap(ItemView(category, "Tour dates announced"));
            // Slug is awaited as well because the share link checked at the end is built from the
            // post's data.
            Station.WaitFor(() => start.NewsContentPageViewModel?.Name == "Tour dates announced" && start.NewsContentPageViewModel.RelatedStories != null
                && start.NewsContentPageViewModel.Slug != null, "the post");
            var post = start.NewsContentPageViewModel;
            Assert.Equal(ENewsSubPage.Content, start.SelectedNewsSubPage);
            Assert.Equal("Bela Editor", post.Author);
            Assert.True(post.IsSelfHostedVideo);
            // Related: the posts sharing a category with it, most shared first.
            Assert.Equal(new[] { "A new album is out", "City festival this weekend" }, post.RelatedStories.Select(p => p.Name));
            Station.WaitFor(() => PageOf<PostContentPage>(shown, post) is PostContentPage page && Program.Describe(page).Contains("Test Band will play ten cities"), "the post shown");

            // Console output is captured because the share appears as a "[Share]" line.
            // Console.Out is restored in finally so a failed wait does not swallow later output.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try { Station.Execute(post.ShareCommand); Station.WaitFor(() => output.ToString().Contains("[Share]"), "the share sheet"); }
            finally { Console.SetOut(console); }
            // The shared text carries the post's title and a link that ends in its slug.
            Assert.Contains("title=\"Tour dates announced\" uri=https://radio-app.example/hirek/tour-dates", output.ToString());
        }

        [Fact]
        public void ACategorysPostsArePagedByTenUntilTheLastPage()
        {
            var store = (ApiServer.Store)station.Server.Services.GetService(typeof(ApiServer.Store));
            // Seed data read by the server; the new posts are added to its "posts" array under the
            // store lock.
            var posts = (JsonArray)store.Seed["posts"];
            // Thirteen posts dated one day apart in January 2020, all in one category. Together
            // with the one seeded post in "Interviews" that makes 14, so the pages hold 10 and 4.
            var added = Enumerable.Range(1, 13).Select(i => (JsonNode)new JsonObject
            {
                ["ItemId"] = Guid.NewGuid().ToString(), ["Slug"] = "old-" + i, ["Name"] = "Old interview " + i, ["Date"] = new DateTime(2020, 1, i).ToString("s") + "Z",
                ["CategoryIds"] = new JsonArray("40000000-0000-0000-0000-000000000003"),
            }).ToList();
            lock (store.Gate) added.ForEach(posts.Add);
            try
            {
                var start = station.StartOnStartPage();
                Station.OpenTab(start, ENavigationPage.News);
                var news = start.NewsPageViewModel;
                Station.WaitFor(() => news.SecondRowCategories?.Count > 0, "the categories");
                Station.Execute(news.CategorySelectedCommand, news.SecondRowCategories.Single(c => c.Name == "Interviews"));
                Station.WaitFor(() => start.NewsListByCategoryPageViewModel?.Name == "Interviews" && start.NewsListByCategoryPageViewModel.RelatedStories?.Count > 0, "the category");
                var category = start.NewsListByCategoryPageViewModel;
                // The first page holds ten posts.
                Assert.Equal(10, category.RelatedStories.Count);
                // Each load is awaited synchronously so that its result is in place before the
                // next step.
                category.LoadMoreStoriesAsync().GetAwaiter().GetResult();
                Station.WaitFor(() => category.RelatedStories.Count == 14, "the second page");
                // A third load after the last page; the check below expects it to add no posts and
                // no duplicates.
                category.LoadMoreStoriesAsync().GetAwaiter().GetResult();
                // A no-op call through OnMain lets main-thread work queued by the load run before
                // the list is read.
                Station.OnMain(() => 0);
                var names = Station.OnMain(() => category.RelatedStories.Select(p => p.Name).ToList());
                // Newest first: the seeded interview, then the added posts from day 13 down to day
                // 1.
                Assert.Equal(new[] { "Interview with our host" }.Concat(Enumerable.Range(1, 13).Reverse().Select(i => "Old interview " + i)), names);
            }
            finally
            {
                // The same node objects are removed, so the seed is as it was whatever the test's
                // outcome.
                lock (store.Gate) added.ForEach(p => posts.Remove(p));
            }
        }

        [Fact]
        public void APostIsBookmarkedOnlyWhenLoggedInAndTheBookmarkTogglesOnTheServer()
        {
            var store = (ApiServer.Store)station.Server.Services.GetService(typeof(ApiServer.Store));
            var id = Guid.Parse("42000000-0000-0000-0000-000000000003");
            // Type 1 with the post's id identifies the bookmark of this post among the user's
            // favorites.
            bool Saved() { lock (store.Gate) return store.UserByEmail("demo@example.com").Favorites.Any(f => f.Type == 1 && f.ContentId == id); }
            Station.LogOut();
            var start = station.StartOnStartPage();
            Station.OpenTab(start, ENavigationPage.News);
            var rotator = TapFeatured(start.NewsPageViewModel, "City festival this weekend");
            Station.WaitFor(() => start.NewsContentPageViewModel?.Name == "City festival this weekend", "the post");
            var post = start.NewsContentPageViewModel;
            // Logged out, the bookmark cannot be set; the command is still run to show it changes
            // nothing on the server.
            Assert.False(post.Favorite.CanMarkAsFavorite);
            Station.Execute(post.Favorite.FavoriteCommand);
            Station.OnMain(() => 0);
            Assert.False(Saved());

            Station.LogIn();
            // The same slide is tapped again after login, so a fresh view model loads with the
            // logged-in bookmark state.
            Tap(rotator);
            // The != post check keeps the wait from passing on the stale, logged-out view model.
            Station.WaitFor(() => start.NewsContentPageViewModel != post && start.NewsContentPageViewModel?.Favorite.CanMarkAsFavorite == true
                && !start.NewsContentPageViewModel.Favorite.IsFavoriteChangeInProgress, "the post's bookmark state, logged in");
            post = start.NewsContentPageViewModel;
            Station.Execute(post.Favorite.FavoriteCommand);
            // Waiting until the change is no longer in progress makes the server check after it
            // meaningful; the second command removes the bookmark again.
            Station.WaitFor(() => post.Favorite.IsFavorite && !post.Favorite.IsFavoriteChangeInProgress, "the bookmark");
            Assert.True(Saved());
            Station.Execute(post.Favorite.FavoriteCommand);
            Station.WaitFor(() => !post.Favorite.IsFavorite && !post.Favorite.IsFavoriteChangeInProgress, "the bookmark removed");
            Assert.False(Saved());
            // Logs out so the next test starts from the same state.
            Station.LogOut();
        }

        [Fact]
        public void APostsVideoStopsTheRadioAndTheRadioStopsTheVideo()
        {
            var (page, radios) = RadioTests.OpenChannels(station, Common.Enumerators.Settings.EStreamQuality.SD);
            var start = (StartPageViewModel)page.BindingContext;
            bool RadioPlays() => CrossMediaManager.Current.State == MediaPlayerState.Playing;
            var radio = radios.RadioItems.Single(r => r.Name == "Radio One");
            Station.Execute(radios.TogglePlayCommand, radio);
            Station.WaitFor(RadioPlays, "the radio");
            Station.OpenTab(start, ENavigationPage.News);
            Station.WaitFor(() => start.NewsPageViewModel.LatestStories?.Count > 0, "the latest posts");
            Station.Execute(start.NewsPageViewModel.ItemSelectedCommand, start.NewsPageViewModel.LatestStories.Single(p => p.Name == "Tour dates announced"));
            MediaElement video = null;
            // Until the post page exists, the search falls back to the whole page; the source
            // check picks the post's own video.
            Station.WaitFor(() => (video = Station.Find<MediaElement>(PageOf<PostContentPage>(page, start.NewsContentPageViewModel) ?? (Element)page)) != null
                && video.Source == "https://video.example.com/tour.mp4", "the post's video");
            Assert.True(Station.OnMain(() => PageOf<PostContentPage>(page, start.NewsContentPageViewModel).FindByName<Grid>("gridVideo").IsVisible));
            // Playing the video has to stop the radio, and starting the radio afterwards has to
            // stop the video.
            Station.OnMain(() => { video.Play(); return true; });
            Station.WaitFor(() => !RadioPlays(), "the radio stopped by the video");
            Station.Execute(radios.TogglePlayCommand, radio);
            Station.WaitFor(() => RadioPlays() && video.CurrentState == MediaElementState.Stopped, "the video stopped by the radio");
        }
    }
}
