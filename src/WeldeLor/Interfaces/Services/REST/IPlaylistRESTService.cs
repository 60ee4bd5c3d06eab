/*
 * Declares the asynchronous playlist calls. Three getters take a LazyLoadingRequest and return
 * observable collections: PlaylistItemViewModel for playlists and PlaylistCategoryItemViewModel
 * for categories. Each method has an optional CancellationTokenSource defaulting to null.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Playlist;
using Common.Models.Requests;
using Common.ViewModels.Playlist;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Playlist calls: latest, category and paged playlists, and one playlist with its items.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPlaylistRESTService
    {
        Task<ObservableCollection<PlaylistItemViewModel>> GetPlaylistLatestItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PlaylistCategoryItemViewModel>> GetPlaylistCategoryItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PlaylistItemViewModel>> GetPlaylistItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// Differs from GetPlaylistItemsAsync by one letter, but takes a PlaylistItemRequest and
        /// returns a single PlaylistViewModel.
        /// </summary>
        Task<PlaylistViewModel> GetPlaylistItemAsync(PlaylistItemRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
