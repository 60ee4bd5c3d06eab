/*
 * Contract of the favourites store, whose items are keyed by an EContentType and a Guid. The
 * toggle, remove and state methods return a bare Task, so no result reaches the caller through
 * them. The Load methods page with from and itemsToLoad and return an ObservableCollection ready
 * for binding; force is an optional flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.ViewModels.General;
using Common.ViewModels.Playlist;
using Common.ViewModels.Podcast;
using Common.ViewModels.Radios;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// The user's favourites: marking, unmarking, the cached state and the paged lists.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IFavoritesService
    {
        bool IsEnabled { get; }

        Task ToggleFavoriteStateAsync(EContentType contentType, Guid itemId, string name);

        Task RemoveFavoriteAsync(EContentType contentType, Guid itemId, string name);

        /// <summary>
        /// Overloaded: this one takes a list of ids in one call, the next one a single nullable id.
        /// </summary>
        Task GetFavoriteStateAsync(EContentType contentType, List<Guid> itemIds);

        Task GetFavoriteStateAsync(EContentType contentType, Guid? itemId);

        Task<ObservableCollection<RadioViewModel>> LoadFavoriteRadiosAsync(int from, int itemsToLoad, bool force = false);

        Task<ObservableCollection<PlaylistItemViewModel>> LoadFavoritePlaylistsAsync(int from, int itemsToLoad, bool force = false);

        Task<ObservableCollection<PodcastCategoryViewModel>> LoadFavoritePodcastAlbumsAsync(int from, int itemsToLoad, bool force = false);

        Task<ObservableCollection<PodcastItemAudioViewModel>> LoadFavoritePodcastEpisodesAsync(int from, int itemsToLoad, bool force = false);

        Task<ObservableCollection<PostListItemViewModel>> LoadBookmarkedNewsAsync(int from, int itemsToLoad, bool force = false);
    }
}
