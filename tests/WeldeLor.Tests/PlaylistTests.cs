/*
 * UI tests for the playlists tab. Each test starts the app through the shared Station, opens the
 * tab's first page and taps a playlist in one of its lists. It then clicks item or header buttons
 * and checks what the media manager queues and plays. Start, OpenTabRoot, All and Click are
 * internal and static so the podcast tests can reuse them. Every UI read or tap goes through
 * Station.OnMain, and each expected change is awaited with Station.WaitFor before it is asserted.
 */
using System.Collections.Generic;
using System.Linq;
using Common.ViewModels.Playlist;
using MediaManager;
using MediaManager.Player;
using MediaManager.Queue;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using WeldeLor.Behaviors;
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Playlist;
using WeldeLor.Views.Playlists;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The playlists tab, a playlist's page and its items played.</summary>
    [Collection("app")]
    public class PlaylistTests
    {
        /// <summary>
        /// Injected by xUnit as the fixture of the "app" collection, so every test class in that
        /// collection drives the same running app.
        /// </summary>
        readonly Station station;

        public PlaylistTests(Station station) => this.station = station;

        /// <summary>Every element of type T under the root, in page order.</summary>
        internal static List<T> All<T>(Element root) where T : Element => Station.OnMain(() =>
        {
            // Walk visits a node before its children, depth first, through the LogicalChildren
            // that IElementController exposes. Elements earlier in the logical tree therefore come
            // first, and the indexes the tests use into this list rest on that order.
            var found = new List<T>();
            void Walk(Element element)
            {
                if (element is T t) found.Add(t);
                foreach (var child in ((IElementController)element).LogicalChildren) Walk(child);
            }
            Walk(root);
            return found;
        });

        /// <summary>
        /// OnMain takes a delegate that returns a value, hence the dummy 0 after the click is sent.
        /// </summary>
        internal static void Click(SfButton button) => Station.OnMain(() => { button.SendClicked(); return 0; });

        /// <summary>Starts on StartPage and waits until the channel that the first start plays by itself is past buffering
        /// (a playlist tap while AudioService buffers plays nothing).</summary>
        internal static StartPageViewModel Start(Station station)
        {
            var start = station.StartOnStartPage();
            var audio = ViewModelLocator.ResolveService<IAudioService>();
            Station.WaitFor(() => ConstantsSystem.isChannelStartedAutomatically && audio.MediaPlayerState != MediaPlayerState.Buffering, "the channel started at start");
            return start;
        }

        /// <summary>A tap on the tab, then on the back button until the tab shows its first page.</summary>
        internal static void OpenTabRoot(StartPageViewModel start, ENavigationPage tab)
        {
            Station.OpenTab(start, tab);
            // Availability is read again after every back command, so the loop stops as soon as
            // the tab has no page left to go back to.
            while (Station.OnMain(() => start.NavigationBackIsAvailable))
                Station.Execute(start.BackButtonCommand);
            Station.OnMain(() => 0);
        }

        /// <summary>Opens the playlists tab, taps the playlist in the given list (0: latest, then one per category) and
        /// returns its page once loaded.</summary>
        static PlaylistContentPage OpenPlaylist(StartPageViewModel start, int list, string name, int items)
        {
            OpenTabRoot(start, ENavigationPage.Playlists);
            var page = Station.Find<PlaylistsPage>(Station.Shown(Application.Current));
            // Three lists are expected: the latest playlists plus one per category, and the data
            // has two categories. Index 2 is therefore the second category's list.
            Station.WaitFor(() => All<SfListView>(page).Count == 3, "the playlists");
            var listView = All<SfListView>(page)[list];
            // Single throws if the name is missing from that list or appears twice, so the test
            // fails at the tap rather than at a later wait.
            Station.OnMain(() => { listView.TapItem(listView.ItemsSource.Cast<PlaylistItemViewModel>().Single(p => p.Name == name)); return 0; });
            // Waiting on the name as well as the count keeps an earlier playlist with the same
            // number of items from passing the wait.
            Station.WaitFor(() => start.PlaylistContentPageViewModel?.Name == name && start.PlaylistContentPageViewModel.AudioItems?.Count == items, "the playlist's items");
            Station.OnMain(() => 0);
            return Station.Find<PlaylistContentPage>(Station.Shown(Application.Current));
        }

        [Fact]
        public void PlaylistsAreListedByCategoryAndATappedOnesItemsPlay()
        {
            var start = Start(station);
            OpenTabRoot(start, ENavigationPage.Playlists);
            var page = Station.Find<PlaylistsPage>(Station.Shown(Application.Current));
            var vm = (PlaylistsPageViewModel)page.BindingContext;
            // The assertions below run only after both collections have reached the expected
            // counts.
            Station.WaitFor(() => vm.LatestPlaylists?.Count == 3 && vm.PlaylistsItemsByCategory.Count == 2, "the playlists");
            Assert.Equal(new[] { "Workout", "Chill", "The 90s" }, vm.LatestPlaylists.Select(p => p.Name));
            Assert.Equal(new[] { "Moods", "Decades" }, vm.PlaylistsItemsByCategory.Select(c => c.Name));
            Assert.Equal(new[] { "Workout", "Chill" }, vm.PlaylistsItemsByCategory[0].PlaylistItems.Select(p => p.Name));
            // Finding a category name in the page's description shows the category lists were
            // rendered, not only filled in the view model.
            Station.WaitFor(() => All<SfListView>(page).Count == 3 && Program.Describe(page).Contains("Decades"), "the latest list and a list per category");

            var content = OpenPlaylist(start, 0, "Chill", 2);
            var playlist = (PlaylistContentPageViewModel)content.BindingContext;
            Assert.Same(start.PlaylistContentPageViewModel, playlist);
            // The two items' lengths add up to 480 seconds, displayed as 00:08:00; the assertion
            // after it checks the same total in the view model.
            Station.WaitFor(() => Program.Describe(content).Contains("Blue Note") && Program.Describe(content).Contains("Ed Itor") && Program.Describe(content).Contains("00:08:00"), "the items and their total length shown");
            Assert.Equal(480, playlist.Length.TotalSeconds);

            // One play button per item view, in page order, so index 1 belongs to the second item.
            var itemButtons = All<PlaylistItemAudioView>(content).Select(v => Station.Find<SfButton>(v)).ToList();
            Click(itemButtons[1]);
            Station.WaitFor(() => CrossMediaManager.Current.Queue.Current?.Title == "Blue Note" && CrossMediaManager.Current.IsPlaying(), "the second item playing");
            // A count of 2 means the whole playlist was queued, not only the tapped item.
            Assert.Equal(2, CrossMediaManager.Current.Queue.Count);
            Station.WaitFor(() => playlist.IsPlaying && playlist.AudioItems.Single(a => a.Name == "Blue Note").IsPlaying
                && !playlist.AudioItems.Single(a => a.Name == "Sample Song").IsPlaying, "only that item marked playing");
        }

        [Fact]
        public void TheSameItemTappedAgainOpensThePlayerAndShuffleQueuesTheWholePlaylist()
        {
            var start = Start(station);
            var content = OpenPlaylist(start, 2, "The 90s", 2);
            // The header's play and shuffle buttons come first, the items' play buttons last.
            var buttons = All<SfButton>(content).Where(b => b.Behaviors.OfType<ItemTemplateButtonBehavior>().Any()).ToList();
            // Taken before any click, so the same item button can be clicked later to reopen the
            // player.
            var firstItem = buttons.Single(b => b.BindingContext is PlaylistItemAudioViewModel item && item.Index == 0);
            Click(buttons[0]);
            // The header's play button starts the playlist at its first item.
            Station.WaitFor(() => CrossMediaManager.Current.Queue.Current?.Title == "Yesterday's Tune" && CrossMediaManager.Current.State == MediaPlayerState.Playing, "the first item playing");
            // At least a second of playback is awaited so that the check after the next click can
            // tell continued playback from a restart.
            Station.WaitFor(() => CrossMediaManager.Current.Position.TotalSeconds >= 1 && !start.PlayerPageViewModel.IsPlayerExpanded, "a second of it, the player closed");

            // Clicking the item that is already playing expands the player instead of restarting
            // the item.
            Click(firstItem);
            Station.WaitFor(() => start.PlayerPageViewModel.IsPlayerExpanded, "the player opened");
            Assert.True(CrossMediaManager.Current.Position.TotalSeconds >= 1, "the item went on, not started over");

            // buttons[1] is the header's shuffle button.
            Click(buttons[1]);
            Station.WaitFor(() => CrossMediaManager.Current.ShuffleMode == ShuffleMode.All && CrossMediaManager.Current.IsPlaying(), "the shuffled playlist playing");
            Assert.Equal(RepeatMode.All, CrossMediaManager.Current.RepeatMode);
            // Shuffle order varies, so titles are sorted before comparing; both items of the
            // playlist must be in the queue.
            Assert.Equal(new[] { "Exception", "Yesterday's Tune" }, CrossMediaManager.Current.Queue.Select(i => i.Title).OrderBy(t => t));
        }
    }
}
