using Common.Models.Podcast;
using Common.Models.Requests;
using Common.ViewModels.Podcast;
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
    [Preserve(AllMembers = true)]
    public class PodcastRESTService : IPodcastRESTService
    {
        public readonly IRestService restService;

        public PodcastRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Gets the latest podcast item.
        /// </summary>
        /// <returns>The latest podcast items.</returns>
        public async Task<ObservableCollection<PodcastItemViewModel>> GetPodcastLatestItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The latest items are returned as PodcastItemViewModel. The by-category call below
            // returns PodcastItemAudioViewModel in a List.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PodcastItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastLatestItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the podcast categories.
        /// </summary>
        /// <returns>The podcast categories.</returns>
        public async Task<ObservableCollection<PodcastCategoryViewModel>> GetPodcastCategoryItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Despite "Items" in the name, this returns category view models, one page at a time.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PodcastCategoryViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastCategoryItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the given podcast category.
        /// </summary>
        /// <returns>The podcast category.</returns>
        public async Task<PodcastCategoryContentViewModel> GetPodcastCategoryAsync(PodcastCategoryRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This returns the content view model of one category, separate from the items in it.
            return await restService.PostAsync<PodcastCategoryRequest, PodcastCategoryContentViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastCategoryRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the podcasts by category.
        /// </summary>
        /// <returns>The podcasts by category.</returns>
        public async Task<List<PodcastItemAudioViewModel>> GetPodcastItemsByCategoryAsync(PodcastItemsByCategoryRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This returns a List rather than an ObservableCollection, so a caller that binds it
            // must wrap it.
            return await restService.PostAsync<PodcastItemsByCategoryRequest, List<PodcastItemAudioViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastItemsByCategoryRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the given podcast item.
        /// </summary>
        /// <returns>The podcast.</returns>
        public async Task<PodcastContentModel> GetPodcastItemAsync(PodcastItemRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<PodcastItemRequest, PodcastContentModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastItemRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Sets the state of the podcast item for the current user.
        /// </summary>
        /// <returns>The podcast state.</returns>
        public async Task SetPodcastStateAsync(PodcastSetStateRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The reply is discarded, and failures surface only as exceptions from the client.
            await restService.PostAsync<PodcastSetStateRequest, dynamic>(ConstantsSystem.serverRESTUri, RESTConstants.SetPodcastStateRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the podcast item state for the current user given a list of item ids.
        /// </summary>
        /// <returns>The podcast states.</returns>
        public async Task<List<PodcastStateModel>> GetPodcastStatesAsync(PodcastGetStateRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The request carries a list of item ids, and the reply holds one state model per item
            // the server returns.
            return await restService.PostAsync<PodcastGetStateRequest, List<PodcastStateModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetPodcastStatesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
