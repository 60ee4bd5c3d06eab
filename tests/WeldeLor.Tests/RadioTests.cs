/*
 * Checks the channels tab against the local server and the test media manager. The checks cover a
 * channel list that arrives only on retry, playback at a chosen stream quality, now-playing
 * updates from stream tags, pause and resume from both the channel command and the player bar, and
 * switching to radiovision. OpenChannels is the shared setup, also used by other test classes: it
 * waits for the list and the first channel's automatic start, stops playback, and then sets the
 * quality. Each test therefore begins silent, and the next play picks the stream URI for that
 * quality, such as Radio Two at Mobile giving its mobile.aac stream.
 */
using System.Linq;
using Common.Enumerators.Settings;
using Common.Utils;
using Common.ViewModels.Radios;
using MediaManager;
using MediaManager.Player;
using WeldeLor.Constants;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Radios;
using WeldeLor.Views.Radios;
using Syncfusion.XForms.Buttons;
using WeldeLor.Views.General;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The channels tab plays the chosen channel and tells what is on air.</summary>
    [Collection("app")]
    public class RadioTests
    {
        readonly Station station;

        public RadioTests(Station station) => this.station = station;

        /// <summary>Starts on the channels tab once its channels are listed and the first channel's auto-start has run.</summary>
        internal static (Page Page, RadiosPageViewModel Radios) OpenChannels(Station station, EStreamQuality quality)
        {
            Station.OpenTab(station.StartOnStartPage(), ENavigationPage.Channels);
            var page = Station.Shown(Application.Current);
            var radios = (RadiosPageViewModel)Station.Find<RadiosPage>(page).BindingContext;
            Station.WaitFor(() => radios.RadioItems?.Count > 0 && radios.SelectedRadio != null, "the channels");
            Station.WaitFor(() => ConstantsSystem.isChannelStartedAutomatically, "the first channel's start");
            var audio = ViewModelLocator.ResolveService<IAudioService>();
            // Stops the automatically started channel so that the first stream a test sees playing
            // is one it started itself.
            Station.OnMain(() => audio.StopAsync()).Wait();
            Station.WaitFor(() => radios.RadioIdUnderPlaying == System.Guid.Empty && audio.MediaPlayerState == MediaPlayerState.Stopped, "nothing playing");
            // The quality is set after the stop, so it applies to the test's first play.
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(SettingsKey.SelectedStreamQualityKey, quality);
            return (page, radios);
        }

        /// <summary>A swipe of the channels' carousel to the channel.</summary>
        static void SwipeTo(Page page, RadiosPageViewModel radios, RadioViewModel radio)
        {
            var carousel = Station.Find<SynchronizedCoverFlowView>(page);
            // The index comes from RadioItems and is set on the main thread, as a swipe would set
            // it; the wait then confirms the view model followed.
            Station.OnMain(() => carousel.SelectedIndex = radios.RadioItems.IndexOf(radio));
            Station.WaitFor(() => radios.SelectedRadio == radio, radio.Name);
        }

        /// <summary>
        /// Passes only when the player is in Playing and the queue's current item has this exact
        /// URI, so a paused or different stream keeps it waiting.
        /// </summary>
        internal static void WaitForStream(string uri) => Station.WaitFor(() =>
            CrossMediaManager.Current.State == MediaPlayerState.Playing && CrossMediaManager.Current.Queue.Current?.MediaUri == uri, uri);

        [Fact]
        public void TheChannelsPageCountsAsLoadedOnlyOnceItsChannelsHaveCome()
        {
            var start = station.StartOnStartPage();
            Station.WaitFor(() => start.RadiosPageViewModel?.IsLoaded == true && start.RadiosPageViewModel.RadioItems != null, "the app's channels");
            var store = (ApiServer.Store)station.Server.Services.GetService(typeof(ApiServer.Store));
            var first = store.Items("radios").First();
            // A deep clone of the original flag is kept so the finally block can restore the value
            // exactly.
            var active = first["IsActive"].DeepClone();
            // An active flag that is no flag: the phone cannot read the channel list and asks again later.
            lock (store.Gate) first["IsActive"] = "maybe";
            RadiosPageViewModel radios = null;
            try
            {
                // A new view model is built on the main thread so its first load runs against the
                // broken list.
                radios = Station.OnMain(() => new RadiosPageViewModel());
                // After two seconds the first attempt has failed, but the retry has not run yet.
                System.Threading.Thread.Sleep(2000);
                Assert.False(radios.IsLoaded);
                Assert.Null(radios.RadioItems);
            }
            finally { lock (store.Gate) first["IsActive"] = active; }
            // The next try, ten seconds after the first, reads the list.
            Station.WaitFor(() => radios.IsLoaded && radios.RadioItems?.Count > 0, "the channels");
        }

        [Fact]
        public void TheChosenChannelPlaysAtTheChosenQualityAndShowsWhatIsOnAir()
        {
            var (page, radios) = OpenChannels(station, EStreamQuality.Mobile);
            var player = ViewModelLocator.ResolveService<ViewModels.General.PlayerPageViewModel>();
            var two = radios.RadioItems.Single(r => r.Name == "Radio Two");
            SwipeTo(page, radios, two);
            Button play = null;
            // The NowPlaylingView may still show the previous channel after the swipe, so the
            // button is taken only once its binding context is Radio Two.
            Station.WaitFor(() => (play = Station.Find<NowPlaylingView>(page)?.BindingContext == two ? Station.Find<Button>(Station.Find<NowPlaylingView>(page)) : null) != null, "Radio Two's play button");
            Station.OnMain(() => { play.SendClicked(); return true; });
            WaitForStream("https://stream.example.com/two/mobile.aac");
            // A live channel shows IsLive with the player controls off.
            Station.WaitFor(() => radios.RadioIdUnderPlaying == two.Id && player.MediaName == "Radio Two" && player.IsLive && !player.IsPlayerControlsEnabled, "Radio Two in the player");

            // The server's now-playing list of the channel is shown; the stream's tags name the other
            // track of the list, so the list is shifted until that track is the current one.
            Station.WaitFor(() => two.CurrentNowPlaying?.Title != null && two.PreviousNowPlaying?.Title != null, "Radio Two's now playing");
            var onAir = two.CurrentNowPlaying.Title;
            // A clone keeps the track's title and artist after the now-playing list is shifted and
            // its items change.
            var heard = two.PreviousNowPlaying.CloneItem();
            Assert.Contains(onAir, new[] { "Blue Note", "Morning Talk" });
            Assert.NotEqual(onAir, heard.Title);
            // Simulates the stream's tags naming the track that had been previous; the waits below
            // expect the list to shift until that track is current in the channel, the player and
            // the queue.
            CrossMediaManager.SetStreamMetadata(heard.Artist, heard.Title);
            Station.WaitFor(() => two.CurrentNowPlaying.Title == heard.Title && player.Title == heard.Title && player.Artist == heard.Artist, "the heard track as the current one");
            Station.WaitFor(() => Program.Describe(page).Contains(heard.Title), "the heard track on the page");
            Assert.Equal(heard.Title, CrossMediaManager.Current.Queue.Current.Title);

            // The page also shows the latest news, playlists and podcasts.
            var text = Program.Describe(page);
            Assert.All(new[] { "Tour dates announced", "Workout", "Morning #2" }, s => Assert.Contains(s, text));

            // A second tap pauses the channel, a third one goes on.
            Station.Execute(radios.TogglePlayCommand, two);
            Station.WaitFor(() => CrossMediaManager.Current.State == MediaPlayerState.Paused && !player.IsPlaying, "the pause");
            Station.Execute(radios.TogglePlayCommand, two);
            WaitForStream("https://stream.example.com/two/mobile.aac");

            // The player bar's play button does the same for the live channel; its seek bar stays off.
            var bar = Station.Find<PlayerView>(page);
            var barPlay = Station.Find<SfButton>(bar, b => b.Command == player.TogglePlayCommand);
            // The player bar's slider stays disabled for a live stream, because there is nothing
            // to seek.
            Assert.False(Station.OnMain(() => Station.Find<Slider>(bar).IsEnabled));
            PlaylistTests.Click(barPlay);
            Station.WaitFor(() => CrossMediaManager.Current.State == MediaPlayerState.Paused && !player.IsPlaying, "the pause from the player bar");
            PlaylistTests.Click(barPlay);
            WaitForStream("https://stream.example.com/two/mobile.aac");
        }

        [Fact]
        public void RadiovisionPlaysWhereTheQualityHasVideoAndAChannelWithoutThatQualityPlaysNothing()
        {
            var (page, radios) = OpenChannels(station, EStreamQuality.HD);
            var audio = ViewModelLocator.ResolveService<IAudioService>();
            var one = radios.RadioItems.Single(r => r.Name == "Radio One");
            var two = radios.RadioItems.Single(r => r.Name == "Radio Two");
            SwipeTo(page, radios, two);
            // Swiping to Radio Two and back makes Radio One a new selection, so its radiovision
            // flag is read at HD before the check.
            SwipeTo(page, radios, one);
            Station.WaitFor(() => one.Radiovision.IsAvailable && !two.Radiovision.IsAvailable, "radiovision offered on Radio One only");

            Station.Execute(radios.ToggleRadiovisionCommand, one);
            // At HD, radiovision switches Radio One to its HLS video stream, and toggling again
            // returns it to its HD audio stream.
            WaitForStream("https://stream.example.com/one/vision/index.m3u8");
            Station.WaitFor(() => audio.IsRadiovision && one.Radiovision.IsRadiovision && radios.RadioIdUnderPlaying == one.Id, "radiovision");
            Station.Execute(radios.ToggleRadiovisionCommand, one);
            WaitForStream("https://stream.example.com/one/hd.aac");
            Station.WaitFor(() => !audio.IsRadiovision && !one.Radiovision.IsRadiovision && radios.RadioIdUnderPlaying == one.Id, "Radio One's sound");

            // Radio Two has no HD stream, and Radio One has no video at the normal quality.
            Station.Execute(radios.TogglePlayCommand, two);
            // Normal is set while Radio One is still under playing, and the swipes below make
            // Radio One a new selection again under that quality.
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(SettingsKey.SelectedStreamQualityKey, EStreamQuality.Normal);
            SwipeTo(page, radios, two);
            SwipeTo(page, radios, one);
            Station.WaitFor(() => !one.Radiovision.IsAvailable, "no radiovision at the normal quality");
            Station.Execute(radios.ToggleRadiovisionCommand, one);
            // The half-second pause gives the toggle time to start any new stream; Radio One's HD
            // audio must still be current, which shows that the toggle without video started
            // nothing.
            System.Threading.Thread.Sleep(500);
            WaitForStream("https://stream.example.com/one/hd.aac");
        }
    }
}
