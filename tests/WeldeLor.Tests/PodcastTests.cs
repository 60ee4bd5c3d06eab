/*
 * UI tests for the podcasts tab that tie the app's playback position to the server's store. They
 * write a user's saved position straight into the store under its lock and play the episode from
 * the app. They then check where playback begins and that the new position reaches the store. The
 * PlaylistTests helpers start the app and open the tab's root page, and PlayFromItsPage opens an
 * episode from the latest list and presses its play button. The tests pause playback at their end
 * so it does not run on into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Common.ViewModels.Podcast;
using MediaManager;
using MediaManager.Player;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using WeldeLor.Behaviors;
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.Views.Podcasts;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The podcasts tab, an album's episodes and an episode played from its saved position.</summary>
    [Collection("app")]
    public class PodcastTests
    {
        /// <summary>
        /// Episode ids, compared with ItemId of the app's episode models and used as keys of the
        /// user's saved positions on the server.
        /// </summary>
        static readonly Guid Morning1 = Guid.Parse("31000000-0000-0000-0000-000000000001");
        static readonly Guid TechTalk1 = Guid.Parse("31000000-0000-0000-0000-000000000003");
        static readonly Guid TechTalk2 = Guid.Parse("31000000-0000-0000-0000-000000000004");
        readonly Station station;

        public PodcastTests(Station station) => this.station = station;

        /// <summary>Saves the demo user's position of an episode on the server, in seconds.</summary>
        void SetServerPosition(Guid episode, double seconds)
        {
            // The store is shared with the running server, so it is read and written only inside a
            // lock on its Gate. Single fails the test unless exactly one user has the demo
            // address. The time stored with the position is what the first test later compares
            // against.
            var store = station.Server.Services.GetService<ApiServer.Store>();
            lock (store.Gate)
                store.Users.Single(u => u.Email == "demo@example.com").PodcastStates[episode] = (seconds, DateTime.UtcNow);
        }

        (double Position, DateTime At) ServerState(Guid episode)
        {
            var store = station.Server.Services.GetService<ApiServer.Store>();
            // For an episode with no saved state, GetValueOrDefault gives the default tuple of 0
            // and DateTime.MinValue, so an "At > saved" check stays false.
            lock (store.Gate)
                return store.Users.Single(u => u.Email == "demo@example.com").PodcastStates.GetValueOrDefault(episode);
        }

        [Fact]
        public void AnAlbumsEpisodePlaysFromItsSavedPositionAndTheNewPositionIsKept()
        {
            var start = PlaylistTests.Start(station);
            Station.LogIn();
            SetServerPosition(TechTalk1, 900);
            // Kept so the final wait can tell a position sent by the app from the one written
            // here.
            var saved = ServerState(TechTalk1).At;
            PlaylistTests.OpenTabRoot(start, ENavigationPage.Podcasts);
            var shown = Station.Shown(Application.Current);
            var page = Station.Find<PodcastsPage>(shown);
            var vm = (PodcastPageViewModel)page.BindingContext;
            // Four latest episodes and two albums are expected; the next line checks the order of
            // the latest ones.
            Station.WaitFor(() => vm.LatestPodcasts?.Count == 4 && vm.Categories?.Count == 2, "the latest episodes and the albums");
            Assert.Equal(new[] { "Morning #2", "Morning #1", "Tech Talk #2", "Tech Talk #1" }, vm.LatestPodcasts.Select(p => p.Name));
            Station.WaitFor(() => Program.Describe(page).Contains("Morning #2") && Program.Describe(page).Contains("Tech Talk"), "the tiles shown");

            // In page order, the page's second SfListView holds the albums.
            var albums = PlaylistTests.All<SfListView>(page)[1];
            Station.OnMain(() => { albums.TapItem(vm.Categories.Single(c => c.Name == "Tech Talk")); return 0; });
            Station.WaitFor(() => start.PodcastAlbumPageViewModel?.AudioItems?.Count == 2 && start.PodcastAlbumPageViewModel.Name == "Tech Talk", "the album's episodes");
            var album = start.PodcastAlbumPageViewModel;
            Station.OnMain(() => 0);
            var albumPage = Station.Find<PodcastAlbumPage>(shown);
            Station.WaitFor(() => Program.Describe(albumPage).Contains("Tech Talk #1") && Program.Describe(albumPage).Contains("00:45:00"), "the episodes and their lengths shown");
            var episode = album.AudioItems.Single(e => e.ItemId == TechTalk1);
            // The app's episode keeps its position in thousandths of a second, so the 900 s
            // written to the server is expected as 900_000.
            Station.WaitFor(() => episode.Position == 900_000, "the saved position on the episode");
            var tile = PlaylistTests.All<PodcastListItemAudioView>(albumPage).Single(v => v.BindingContext == episode);
            var progress = Station.Find<ProgressBar>(tile);
            // The bar shows the listened part of a 45-minute episode: 900 / 2700 ≈ 0.333, within
            // 0.01.
            Station.WaitFor(() => Math.Abs(progress.Progress - 900.0 / 2700) < 0.01, "the listened part shown");

            // The tile's only button with ItemTemplateButtonBehavior is its play button; Single
            // fails if there are none or several.
            PlaylistTests.Click(PlaylistTests.All<SfButton>(tile).Single(b => b.Behaviors.OfType<ItemTemplateButtonBehavior>().Any()));
            Station.WaitFor(() => CrossMediaManager.Current.Queue.Current?.Title == "Tech Talk #1" && CrossMediaManager.Current.State == MediaPlayerState.Playing
                && CrossMediaManager.Current.Position.TotalSeconds >= 900, "the episode playing from 15:00");
            // The 910 bound keeps the start close to the saved 900 s.
            Assert.InRange(CrossMediaManager.Current.Position.TotalSeconds, 900, 910);
            Station.WaitFor(() => start.PodcastContentPageViewModel?.Name == "Tech Talk #1" && start.SelectedPodcastSubPage == EPodcastSubPage.Content, "the episode's page");
            Station.WaitFor(() => start.PodcastContentPageViewModel.IsPlaying && episode.IsPlaying, "the episode marked playing");
            // The position is sent at most once in PodcastService's 20 s sync period, which an earlier test may have begun.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => ServerState(TechTalk1).At > saved && ServerState(TechTalk1).Position >= 900, 25_000), "the position sent to the server");
            // Paused so the episode does not keep playing into the next test.
            Station.OnMain(() => ViewModelLocator.ResolveService<IAudioService>().PauseAsync());
        }

        [Fact]
        public void ANearlyHeardEpisodeStartsOverAndLoggedOutThePhonesOwnPositionIsUsed()
        {
            var start = PlaylistTests.Start(station);
            Station.LogIn();
            // 2200 s is a position the test treats as nearly heard, so playback is expected to
            // start over rather than resume there.
            SetServerPosition(TechTalk2, 2200);
            PlayFromItsPage(start, "Tech Talk #2");
            // The 5 s margin covers what was played before this check.
            Assert.InRange(CrossMediaManager.Current.Position.TotalSeconds, 0, 5);

            Station.LogOut();
            // Logged out, the position is read from the app's own settings under
            // PodcastItemLastPosition, a dot and the episode id; here it is 600 s.
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(SettingsKey.PodcastItemLastPosition + "." + Morning1, TimeSpan.FromSeconds(600));
            PlayFromItsPage(start, "Morning #1");
            Assert.InRange(CrossMediaManager.Current.Position.TotalSeconds, 600, 610);

            // An episode with its own video shows the video's container.
            PlayFromItsPage(start, "Morning #2");
            var video = Station.Find<MediaElement>(Station.Find<PodcastContentPage>(Station.Shown(Application.Current)));
            // The MediaElement's grandparent is the container whose visibility is checked, and
            // IsVisible is read through Station.OnMain.
            Station.WaitFor(() => Station.OnMain(() => ((VisualElement)video.Parent.Parent).IsVisible), "the episode's video shown");
            Station.OnMain(() => ViewModelLocator.ResolveService<IAudioService>().PauseAsync());
        }

        /// <summary>Taps the episode's tile on the podcasts tab, then the play button on its page.</summary>
        internal static void PlayFromItsPage(StartPageViewModel start, string name)
        {
            PlaylistTests.OpenTabRoot(start, ENavigationPage.Podcasts);
            var page = Station.Find<PodcastsPage>(Station.Shown(Application.Current));
            var vm = (PodcastPageViewModel)page.BindingContext;
            // Any count above zero is enough, since only the named episode is tapped.
            Station.WaitFor(() => vm.LatestPodcasts?.Count > 0, "the latest episodes");
            // The SfListView that Station.Find returns from the page is the latest episodes' list,
            // which the tapped name comes from.
            var latest = Station.Find<SfListView>(page);
            Station.OnMain(() => { latest.TapItem(vm.LatestPodcasts.Single(p => p.Name == name)); return 0; });
            // A non-null Length shows the episode's page is loaded, not only named.
            Station.WaitFor(() => start.PodcastContentPageViewModel?.Name == name && start.PodcastContentPageViewModel.Length != null, "the episode's page");
            Station.OnMain(() => 0);
            var content = Station.Find<PodcastContentPage>(Station.Shown(Application.Current));
            // The shown page must be bound to the same view model that the start page holds.
            Assert.Same(start.PodcastContentPageViewModel, content.BindingContext);
            // On the episode's page, the first button with ItemTemplateButtonBehavior is its play
            // button.
            PlaylistTests.Click(PlaylistTests.All<SfButton>(content).First(b => b.Behaviors.OfType<ItemTemplateButtonBehavior>().Any()));
            Station.WaitFor(() => CrossMediaManager.Current.Queue.Current?.Title == name && CrossMediaManager.Current.State == MediaPlayerState.Playing, name + " playing");
        }
    }
}
