/*
 * Declares the asynchronous favourite calls as one contract. GetFavoritesAsync looks up
 * UserFavoriteModel records for a FavoritesRequest. Six getters take a LazyLoadingRequest and
 * return view models in observable collections: one per content kind, plus the continue-listening
 * list. Adding and removing share the FavoritesModifyRequest type. Every method takes an optional
 * CancellationTokenSource that defaults to null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Favorites;
using Common.Models.Requests;
using Common.ViewModels.General;
using Common.ViewModels.Playlist;
using Common.ViewModels.Podcast;
using Common.ViewModels.Radios;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Favourites calls: the state of items, the paged favourite lists, adding and removing.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IFavoritesRESTService
    {
        /// <summary>
        /// The only call here that returns a List of models; the other getters return an
        /// ObservableCollection of view models.
        /// </summary>
        Task<List<UserFavoriteModel>> GetFavoritesAsync(FavoritesRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PodcastItemAudioViewModel>> GetFavoritePodcastContinueListeningAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// Takes its own ContinueListeningRemoveRequest, not the FavoritesModifyRequest of
        /// RemoveFromFavoritesAsync, and returns no result.
        /// </summary>
        Task RemovePodcastFromContinueListeningAsync(ContinueListeningRemoveRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<RadioViewModel>> GetFavoriteRadiosItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PodcastCategoryViewModel>> GetFavoritePodcastCategoriesAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PodcastItemAudioViewModel>> GetFavoritePodcastItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PlaylistItemViewModel>> GetFavoritePlaylistItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PostListItemViewModel>> GetFavoriteNewsItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// Returns a bare Task, so the caller gets no favourite record back; the new state can be
        /// read with GetFavoritesAsync or a list getter.
        /// </summary>
        Task AddToFavoritesAsync(FavoritesModifyRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task RemoveFromFavoritesAsync(FavoritesModifyRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
