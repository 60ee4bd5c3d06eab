/*
 * Holds one podcast episode's identifier, optional category, slug, media, name, artist, audio and
 * a video flag as change-notifying properties mapped by Json.NET. Setters use
 * RaiseAndSetIfChanged, so only a changed value raises a notification. ItemId and IsVideoAssigned
 * are always written; the other members drop out of output when null, and a JSON null for them
 * keeps the current value. PodcastItemAudioViewModel builds on this class to add audio and
 * playback state.
 */
using Common.Interfaces.Models;
using Common.Interfaces.ViewModels.Podcast;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Podcast
{
    /// <summary>
    /// <see cref="PodcastItem"/> ViewModel
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PodcastItemViewModel : ReactiveViewModelBase, IPodcastItemViewModel, IAudioItemModel
    {
        /// <summary>
        /// Guid.Empty until assigned; messages matched against it in PodcastItemAudioViewModel
        /// compare with this value.
        /// </summary>
        private Guid itemId;
        /// <summary>
        /// Nullable, unlike CategoryId on playlist items, so an episode may belong to no category
        /// and then omits it from JSON.
        /// </summary>
        private Guid? categoryId;
        private string slug;
        private string media;
        private string name;
        private string artist;
        private string audio;
        /// <summary>
        /// A plain bool that defaults to false and is always serialized.
        /// </summary>
        private bool isVideoAssigned;

        /// <inheritdoc/>
        [JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? CategoryId
        {
            get => categoryId;
            set => this.RaiseAndSetIfChanged(ref categoryId, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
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
        public string Artist
        {
            get => artist;
            set => this.RaiseAndSetIfChanged(ref artist, value);
        }

        /// <inheritdoc/>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Audio
        {
            get => audio;
            set => this.RaiseAndSetIfChanged(ref audio, value);
        }

        /// <inheritdoc/>
        [JsonProperty]
        public bool IsVideoAssigned
        {
            get => isVideoAssigned;
            set => this.RaiseAndSetIfChanged(ref isVideoAssigned, value);
        }

        /// <summary>
        /// Null members interpolate as empty text; for example Name "Ep 1" with Media null gives
        /// "Ep 1 Media: ".
        /// </summary>
        public override string ToString() => $"{Name} Media: {Media}";
    }
}
