/*
 * Fetches playlist content from the server. Each method posts a typed request to one route on
 * ConstantsSystem.serverRESTUri through the injected IRestService's PostAsync and returns the
 * deserialized collection or item. The paged lists take a LazyLoadingRequest, while a single
 * playlist is fetched with a PlaylistItemRequest. Every method forwards the optional
 * CancellationTokenSource.
 */
using Common.Models.Playlist;
using Common.Models.Requests;
using Common.ViewModels.Playlist;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from removing any member here.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaylistRESTService : IPlaylistRESTService
    {
        /// <summary>
        /// Set once by the constructor and shared by all four request methods.
        /// </summary>
        public readonly IRestService restService;

        /// <summary>
        /// No null check, so a missing service surfaces at the first call.
        /// </summary>
        public PlaylistRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Gets the latest playlist items.
        /// </summary>
        /// <returns>The latest playlist items.</returns>
        public async Task<ObservableCollection<PlaylistItemViewModel>> GetPlaylistLatestItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Returns PlaylistItemViewModel objects from the latest items route, paged by the
            // LazyLoadingRequest.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PlaylistItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPlaylistLatestItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the items in the group.
        /// </summary>
        /// <returns>The playlist group items.</returns>
        public async Task<ObservableCollection<PlaylistCategoryItemViewModel>> GetPlaylistCategoryItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Returns the PlaylistCategoryItemViewModel type instead of PlaylistItemViewModel, so
            // category entries are handled separately from playlist entries.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PlaylistCategoryItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPlaylistCategoryItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the playlist items starting from the given position.
        /// </summary>
        /// <returns>The playlist items.</returns>
        public async Task<ObservableCollection<PlaylistItemViewModel>> GetPlaylistItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Uses the same request and result types as the latest items method, with a different
            // route.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PlaylistItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPlaylistItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the given playlist item.
        /// </summary>
        /// <returns>The playlist item.</returns>
        public async Task<PlaylistViewModel> GetPlaylistItemAsync(PlaylistItemRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // A single playlist comes back as PlaylistViewModel, distinct from the list item type
            // used by the paged methods.
            return await restService.PostAsync<PlaylistItemRequest, PlaylistViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetPlaylistItemRoute, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
