/*
 * Wraps the server's favorites endpoints. Each method posts a typed request to one route on
 * ConstantsSystem.serverRESTUri through the injected IRestService and returns the deserialized
 * result. The class holds no state besides that service, so its methods can be called in any
 * order. Every call goes through PostWithoutRetryAsync and passes the optional
 * CancellationTokenSource on unchanged. Add and remove calls type the response as dynamic and
 * await it only so that completion or an exception reaches the caller.
 */
using Common.Models.Favorites;
using Common.Models.Requests;
using Common.ViewModels.General;
using Common.ViewModels.Playlist;
using Common.ViewModels.Podcast;
using Common.ViewModels.Radios;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping any member of this class.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FavoritesRESTService : IFavoritesRESTService
    {
        /// <summary>
        /// Set once in the constructor and shared by every method; it is the only collaborator the
        /// class uses.
        /// </summary>
        public readonly IRestService restService;

        /// <summary>
        /// The service is stored without a null check, so a null argument surfaces only when the
        /// first request method dereferences it.
        /// </summary>
        public FavoritesRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Unlike the other getters, this one takes a FavoritesRequest rather than a
        /// LazyLoadingRequest and returns a plain List of UserFavoriteModel rather than an
        /// ObservableCollection.
        /// </summary>
        public async Task<List<UserFavoriteModel>> GetFavoritesAsync(FavoritesRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<FavoritesRequest, List<UserFavoriteModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoritesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the user's favorite podcast items.
        /// </summary>
        /// <returns>The user's favorite podcast items.</returns>
        public async Task<ObservableCollection<PodcastItemAudioViewModel>> GetFavoritePodcastContinueListeningAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Posts to the continue-listening route and returns the same PodcastItemAudioViewModel
            // collection type as GetFavoritePodcastItemsAsync, so callers can handle both lists
            // alike.
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<PodcastItemAudioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoritePodcastContinueListeningItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Takes a ContinueListeningRemoveRequest rather than a FavoritesModifyRequest, so removing
        /// an item from continue-listening is a separate call from removing it from favorites.
        /// </summary>
        public async Task RemovePodcastFromContinueListeningAsync(ContinueListeningRemoveRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The dynamic result is discarded, and the task completes when the post does.
            await restService.PostWithoutRetryAsync<ContinueListeningRemoveRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.RemoveFavoriteContinueListeningItemRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Paged by the LazyLoadingRequest and answered by the favorite radio items route as
        /// RadioViewModel objects.
        /// </summary>
        public async Task<ObservableCollection<RadioViewModel>> GetFavoriteRadiosItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<RadioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoriteRadioItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Returns favorite podcast categories as PodcastCategoryViewModel objects, the same type
        /// PodcastRESTService uses for its category listing.
        /// </summary>
        public async Task<ObservableCollection<PodcastCategoryViewModel>> GetFavoritePodcastCategoriesAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<PodcastCategoryViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoritePodcastCategoriesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the user's favorite podcast items.
        /// </summary>
        /// <returns>The user's favorite podcast items.</returns>
        public async Task<ObservableCollection<PodcastItemAudioViewModel>> GetFavoritePodcastItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Uses the favorite podcast items route, which differs from the continue-listening
            // route above though both return the same type.
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<PodcastItemAudioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoritePodcastItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the user's favoriye playlist items.
        /// </summary>
        /// <returns>The user's favorite playlist items.</returns>
        public async Task<ObservableCollection<PlaylistItemViewModel>> GetFavoritePlaylistItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Each returned PlaylistItemViewModel comes from the favorite playlist items route.
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<PlaylistItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoritePlaylistItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the user's favorite news items.
        /// </summary>
        /// <returns>The user's favorite news items.</returns>
        public async Task<ObservableCollection<PostListItemViewModel>> GetFavoriteNewsItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Favorite news comes back as PostListItemViewModel, the type NewsRESTService uses for
            // its news lists.
            return await restService.PostWithoutRetryAsync<LazyLoadingRequest, ObservableCollection<PostListItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetFavoriteNewsItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Adds the item to the user's favorites.
        /// </summary>
        /// <returns>The to favorites.</returns>
        public async Task AddToFavoritesAsync(FavoritesModifyRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Add and remove share FavoritesModifyRequest and differ only in route, so one request
            // object can toggle an item's favorite status.
            await restService.PostWithoutRetryAsync<FavoritesModifyRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.AddToFavoritesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Removes the item from the user's favorites list.
        /// </summary>
        /// <returns>The from favorites.</returns>
        public async Task RemoveFromFavoritesAsync(FavoritesModifyRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // As with adding, the dynamic response is ignored, and only completion or an exception
            // reaches the caller.
            await restService.PostWithoutRetryAsync<FavoritesModifyRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.RemoveFromFavoritesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
