/*
 * Playlist track view model that extends the shared audio item with a size and with UI state for
 * playback and downloading. JsonIgnore keeps the three state properties out of JSON while Size is
 * still written, and every setter raises a change notification only when the value differs.
 */
using Common.Interfaces.Models;
using Common.Interfaces.ViewModels.Playlist;
using Common.Models.Playlist;
using Common.ViewModels.General;
using Newtonsoft.Json;
using ReactiveUI;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Playlist
{
    /// <summary>
    /// This viewmodel implements the logic for the PlaylistItemAudioViewModel
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistItemAudioViewModel : AudioItemViewModel, IAudioItemModel
    {
        #region Instance Variables

        string size;
        double downloadingProgress;
        bool isPlaying;
        bool isDownloading;

        #endregion

        #region Properties

        public string Size
        {
            get => size;
            set => this.RaiseAndSetIfChanged(ref size, value);
        }

        /// <summary>
        /// Runtime-only state, so it is left out of serialized copies of the item.
        /// </summary>
        [JsonIgnore]
        public double DownloadingProgress
        {
            get => downloadingProgress;
            set => this.RaiseAndSetIfChanged(ref downloadingProgress, value);
        }

        [JsonIgnore]
        public bool IsPlaying
        {
            get => isPlaying;
            set => this.RaiseAndSetIfChanged(ref isPlaying, value);
        }

        [JsonIgnore]
        public bool IsDownloading
        {
            get => isDownloading;
            set => this.RaiseAndSetIfChanged(ref isDownloading, value);
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Combines the inherited Name and Media, for example "Intro Media: " followed by the media
        /// value.
        /// </summary>
        public override string ToString()
        {
            return Name + " Media: " + Media;
        }

        #endregion
    }
}
