/*
 * Holds one audio item's identifier, artist, name, album, release date, length, audio and media
 * strings as change-notifying properties that Json.NET reads and writes. Setters use
 * RaiseAndSetIfChanged, so assigning an equal value raises no notification. Members marked
 * NullValueHandling.Ignore are left out of output when null, and a JSON null for them leaves the
 * current value in place; ItemId and Length carry no such setting.
 */
using Common.Interfaces.Models;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.General
{
    /// <summary>
    /// <see cref="AudioItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AudioItemViewModelBase : ReactiveViewModelBase, IAudioItemModel
    {
        /// <summary>
        /// Guid.Empty until assigned, and still serialized in that state because its attribute sets
        /// no null handling.
        /// </summary>
        private Guid itemId;
        private string artist;
        private string name;
        private string album;
        /// <summary>
        /// Nullable so that an unknown release date is null and is omitted from output instead of
        /// being written as DateTime.MinValue.
        /// </summary>
        private DateTime? releaseDate;
        /// <summary>
        /// TimeSpan.Zero when no length is supplied.
        /// </summary>
        private TimeSpan length;
        private string audio;
        private string media;

        /// <inheritdoc/>
        [JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Artist
        {
            get => artist;
            set => this.RaiseAndSetIfChanged(ref artist, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Album
        {
            get => album;
            set => this.RaiseAndSetIfChanged(ref album, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ReleaseDate
        {
            get => releaseDate;
            set => this.RaiseAndSetIfChanged(ref releaseDate, value);
        }

        /// <inheritdoc/>
        [JsonProperty]
        public TimeSpan Length
        {
            get => length;
            set => this.RaiseAndSetIfChanged(ref length, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Audio
        {
            get => audio;
            set => this.RaiseAndSetIfChanged(ref audio, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }
    }
}
