/*
 * Defines a playlist category with identifier, name, slug and order, and a subclass that also
 * carries the category's playlist items. Setters raise change notification only when the value
 * changes. Replacing PlaylistItems notifies; adding to or removing from the existing List does
 * not, because List<T> raises no collection events.
 */
using Common.Interfaces.ViewModels.Playlist;
using Common.Models.General;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Common.ViewModels.Playlist
{
    /// <summary>
    /// <see cref="PlaylistCategoriesItem"/> ViewModel.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistCategoryItemViewModel : ReactiveViewModelBase, IPlaylistCategoryItemViewModel
    {
        private Guid itemId;
        private string name;
        private string slug;
        /// <summary>
        /// A plain int, so an unset order is 0.
        /// </summary>
        private int order;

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
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        /// <inheritdoc />
        [JsonProperty]
        public int Order
        {
            get => order;
            set => this.RaiseAndSetIfChanged(ref order, value);
        }
    }

    /// <summary>
    /// Adds the list of items; PlaylistItems has no JsonProperty attribute, unlike the base
    /// members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistCategoryViewModel : PlaylistCategoryItemViewModel
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private List<PlaylistItemViewModel> playlistItems;
        public List<PlaylistItemViewModel> PlaylistItems
        {
            get => playlistItems;
            set => this.RaiseAndSetIfChanged(ref playlistItems, value);
        }
    }
}
