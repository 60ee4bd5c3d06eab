/*
 * Declares the asynchronous podcast calls. The two getters taking a LazyLoadingRequest return
 * observable collections. A category's content and a single episode each have their own request
 * type, and GetPodcastItemsByCategoryAsync returns a plain List. SetPodcastStateAsync writes
 * listening states and returns no result; they are read back as a List of PodcastStateModel. Every
 * method has an optional CancellationTokenSource defaulting to null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Podcast;
using Common.Models.Requests;
using Common.ViewModels.Podcast;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Podcast calls: latest episodes, albums, an album's episodes, one episode and the listening
    /// states.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IPodcastRESTService
    {
        /// <summary>
        /// Yields PodcastItemViewModel, while the by-category call yields
        /// PodcastItemAudioViewModel, so the two lists hold different item types.
        /// </summary>
        Task<ObservableCollection<PodcastItemViewModel>> GetPodcastLatestItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PodcastCategoryViewModel>> GetPodcastCategoryItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<PodcastCategoryContentViewModel> GetPodcastCategoryAsync(PodcastCategoryRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<List<PodcastItemAudioViewModel>> GetPodcastItemsByCategoryAsync(PodcastItemsByCategoryRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<PodcastContentModel> GetPodcastItemAsync(PodcastItemRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task SetPodcastStateAsync(PodcastSetStateRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<List<PodcastStateModel>> GetPodcastStatesAsync(PodcastGetStateRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
