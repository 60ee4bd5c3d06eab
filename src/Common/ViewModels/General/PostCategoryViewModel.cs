/*
 * Holds a post category's identifier, name, slug and media as change-notifying properties mapped
 * by Json.NET. Name and Media are omitted when null, while ItemId and Slug set no null handling.
 * ToString returns Name, or an empty string when Name is null, so a caller never receives null
 * from it.
 */
using Common.Interfaces.ViewModels.General;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.General
{
    /// <summary>
    /// <see cref="PostCategoryItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PostCategoryViewModel : ReactiveViewModelBase, IPostCategoryViewModel
    {
        /// <summary>
        /// Guid.Empty until assigned.
        /// </summary>
        private Guid itemId;
        private string name;
        private string slug;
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
        public string Name
        {
            get => name;
            set => this.RaiseAndSetIfChanged(ref name, value);
        }

        /// <inheritdoc/>
        [JsonProperty]
        public string Slug
        {
            // Slug is written even when null, so output shows "Slug": null.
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

        /// <inheritdoc />
        public override string ToString() => Name ?? "";
    }
}
