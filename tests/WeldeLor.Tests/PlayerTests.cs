/*
 * Plays two generated tracks through the audio service and drives the player page's view model.
 * The test reads the real position, queue and state from the media manager. It checks forward,
 * drag-to-seek and backward steps, next and previous, and that a paused player ignores seeking and
 * skipping and then resumes from where it stopped.
 */
using System;
using System.Collections.Generic;
using Common.Enumerators.Settings;
using Common.ViewModels.General;
using MediaManager;
using MediaManager.Player;
using WeldeLor.Host;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The player's controls move the audio and the player shows what plays.</summary>
    [Collection("app")]
    public class PlayerTests
    {
        /// <summary>
        /// The shared "app" fixture.
        /// </summary>
        readonly Station station;

        public PlayerTests(Station station) => this.station = station;

        /// <summary>
        /// Each track gets a new id and a URL made from n, so WaitForStream can tell the tracks
        /// apart.
        /// </summary>
        static MediaItemViewModel Track(int n, string title) => new MediaItemViewModel
        {
            Id = Guid.NewGuid(), Artist = "Player Test", Title = title, Length = TimeSpan.FromMinutes(3),
            MediaUrl = $"https://media.example.com/audio/{n}.mp3", Type = EStreamType.Normal, Format = EStreamFormat.Audio
        };

        /// <summary>
        /// Read live on every access, so each assertion sees the current position.
        /// </summary>
        static TimeSpan Position => CrossMediaManager.Current.Position;

        [Fact]
        public void ThePlayerControlsMoveTheAudioAndShowWhatPlays()
        {
            var (page, _) = RadioTests.OpenChannels(station, EStreamQuality.Normal);
            var player = ViewModelLocator.ResolveService<PlayerPageViewModel>();
            var tracks = new List<MediaItemViewModel> { Track(1, "First Track"), Track(2, "Second Track") };
            // Playback starts on the main thread at index 0; Wait blocks until the call has
            // finished.
            Station.OnMain(() => ViewModelLocator.ResolveService<IAudioService>().PlayAsync(tracks, 0)).Wait();
            RadioTests.WaitForStream("https://media.example.com/audio/1.mp3");
            Station.WaitFor(() => player.InUse && player.IsPlaying && player.Title == "First Track" && player.IsPlayerControlsEnabled, "the first track in the player");
            Assert.Contains("First Track", Program.Describe(page));

            Station.Execute(player.ForwardCommand);
            // Forward jumps about ten seconds ahead; the range allows for the time that passes
            // during playback.
            Assert.InRange(Position.TotalSeconds, 10, 12);
            Station.Execute(player.PositionDragStartedCommand);
            Station.OnMain(() => player.PositionValue = 5);
            // The position is applied only when the drag completes; the value set between start
            // and end is 5 seconds.
            Station.Execute(player.PositionDragCompletedCommand);
            Assert.InRange(Position.TotalSeconds, 5, 7);
            Station.Execute(player.BackwardCommand);
            // Backward from about five seconds lands near zero, so a jump that would go past the
            // start stops at the start.
            Assert.InRange(Position.TotalSeconds, 0, 2);

            Station.Execute(player.NextCommand);
            RadioTests.WaitForStream("https://media.example.com/audio/2.mp3");
            Station.WaitFor(() => player.Title == "Second Track" && Program.Describe(page).Contains("Second Track"), "the second track in the player");
            // Previous returns to the first track, which the pause check below expects as the
            // current item.
            Station.Execute(player.PreviousCommand);
            RadioTests.WaitForStream("https://media.example.com/audio/1.mp3");

            // Paused, the player neither seeks nor skips; play goes on where it stopped.
            Station.Execute(player.TogglePlayCommand);
            Station.WaitFor(() => CrossMediaManager.Current.State == MediaPlayerState.Paused && !player.IsPlaying, "the pause");
            var paused = Position;
            Station.Execute(player.ForwardCommand);
            Station.Execute(player.NextCommand);
            // Forward and Next while paused leave both the position and the current item
            // unchanged.
            Assert.Equal(paused, Position);
            Assert.Equal("https://media.example.com/audio/1.mp3", CrossMediaManager.Current.Queue.Current.MediaUri);
            Station.Execute(player.TogglePlayCommand);
            RadioTests.WaitForStream("https://media.example.com/audio/1.mp3");
            // Resuming continues from the paused position or later, not from the start.
            Assert.True(Position >= paused);
        }
    }
}
