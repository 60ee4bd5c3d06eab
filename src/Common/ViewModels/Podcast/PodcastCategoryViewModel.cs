/*
 * Holds a podcast category's identifier, slug, media, name, artist and optional order as
 * change-notifying properties mapped by Json.NET. Setters go through RaiseAndSetIfChanged,
 * notifying only on a real change. Every member but ItemId drops out of output when null.
 */
using Common.Interfaces.ViewModels.Podcast;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Podcast
{
    /// <summary>
    /// <see cref="CategoryItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PodcastCategoryViewModel : ReactiveViewModelBase, IPodcastCategoryViewModel
    {
        /// <summary>
        /// Guid.Empty until assigned, and written even then.
        /// </summary>
        private Guid itemId;
        private string slug;
        private string media;
        private string name;
        private string artist;
        /// <summary>
        /// Nullable, unlike the int Order on playlist categories, so a category can have no order
        /// at all and then omits it from JSON.
        /// </summary>
        private int? order;

        /// <inheritdoc/>
        [JsonProperty]
        public Guid ItemId
        {
            get => itemId;
            set => this.RaiseAndSetIfChanged(ref itemId, value);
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
        public int? Order
        {
            get => order;
            set => this.RaiseAndSetIfChanged(ref order, value);
        }

        /// <summary>
        /// Null members interpolate as empty text; for example Name null and Media "x" give "
        /// Media: x".
        /// </summary>
        public override string ToString() => $"{Name} Media: {Media}";
    }
}
