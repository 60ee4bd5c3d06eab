/*
 * Contract of the player. Read-only properties expose what is loaded and its MediaPlayerState, and
 * three settable Func callbacks let a listener await state, position and media changes. The async
 * methods start playback, move through the queue, seek in the item, pause and stop it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.ViewModels.General;
using Common.ViewModels.Radios;
using MediaManager.Player;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The player of the app: what is queued, its state, and the callbacks that report state,
    /// position and media changes.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IAudioService
    {
        Guid? MediaId { get; }

        bool IsRadiovision { get; }

        bool IsPlaylist { get; }

        MediaPlayerState MediaPlayerState { get; }

        Func<MediaPlayerState, Task> StateChanged { get; set; }

        Func<TimeSpan, TimeSpan, Task> PositionChanged { get; set; }

        Func<MediaItemViewModel, Task> MediaChanged { get; set; }

        Task PlayAsync();

        Task PlayAsync(MediaItemViewModel mediaItem);

        /// <summary>
        /// queueIndex and shouldShuffle are optional, so a list can be played without naming a
        /// start index and without shuffling.
        /// </summary>
        Task PlayAsync(List<MediaItemViewModel> mediaItems, int? queueIndex = null, bool shouldShuffle = false);

        Task PreviousAsync();

        Task NextAsync();

        Task BackwardAsync(TimeSpan length);

        Task ForwardAsync(TimeSpan length);

        Task SeekAsync(TimeSpan position);

        Task PauseAsync();

        Task StopAsync();

        Task UpdateNotificationAsync(NowPlayingViewModel nowPlayingItem);
    }
}
