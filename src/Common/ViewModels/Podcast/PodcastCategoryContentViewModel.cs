/*
 * Holds one podcast item in a category listing, filled from JSON, with its audio entries kept in
 * AudioItems. Each setter goes through RaiseAndSetIfChanged, so views are notified only when a
 * value actually changes.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;
using Common.Models.General;
using ReactiveUI;
using System;
using Common.Interfaces.ViewModels.Podcast;
using Newtonsoft.Json;

namespace Common.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public class PodcastCategoryContentViewModel : ReactiveViewModelBase, IPodcastCategoryContentViewModel
    {
        private Guid itemId;
        private string slug;
        private string media;
        private string name;
        private string artist;
        private DateTimeOffset? date;
        private string description;
        /// <summary>
        /// Replacing the whole list raises a notification, but adding to or removing from the
        /// existing list does not, because List&lt;T&gt; reports no changes of its own.
        /// </summary>
        private List<PodcastItemAudioViewModel> audioItems;

        [JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
        }

        [JsonProperty]
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        /// <summary>
        /// A JSON null for this property or the ones below leaves the existing value in place on
        /// read, and a null value is omitted on write.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Artist
        {
            get => artist;
            set => this.RaiseAndSetIfChanged(ref artist, value);
        }

        /// <summary>
        /// Nullable, so an item without a date stays null instead of getting a default
        /// DateTimeOffset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? Date
        {
            get => date;
            set => this.RaiseAndSetIfChanged(ref date, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<PodcastItemAudioViewModel> AudioItems
        {
            get => audioItems;
            set => this.RaiseAndSetIfChanged(ref audioItems, value);
        }

        /// <summary>
        /// String concatenation turns null parts into empty text. For example, Name "Episode 1"
        /// with Media null gives "Episode 1 Media: ".
        /// </summary>
        public override string ToString()
        {
            return Name + " Media: " + Media;
        }
    }
}
