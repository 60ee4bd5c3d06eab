/*
 * Fetches news content from the server. Each method posts a typed request to one route on
 * ConstantsSystem.serverRESTUri through the injected IRestService using PostAsync, and returns the
 * deserialized result. Paged requests return ObservableCollections of PostListItemViewModel, while
 * single-item and category requests return PostContentModel or PostCategoryViewModel. The class
 * keeps no state but the shared service, so calls need no particular order.
 */
using Common.Models.General;
using Common.Models.Requests;
using Common.ViewModels.General;
using Common.ViewModels.Podcast;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels.General;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping members of this class.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NewsRESTService : INewsRESTService
    {
        /// <summary>
        /// Assigned only by the constructor and used by every request method.
        /// </summary>
        public readonly IRestService restService;

        /// <summary>
        /// No null check is made, so a null service fails only at the first request.
        /// </summary>
        public NewsRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Gets the featured music news items starting from the given position.
        /// </summary>
        /// <returns>The featured music news items.</returns>
        public async Task<ObservableCollection<PostListItemViewModel>> GetNewsFeaturedMusicItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // The LazyLoadingRequest carries the paging position, and the server returns the
            // matching page of featured music posts.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PostListItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsFeaturedMusicItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the featured news items starting from the given position.
        /// </summary>
        /// <returns>The featured news items.</returns>
        public async Task<ObservableCollection<PostListItemViewModel>> GetNewsFeaturedItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // This method has the same request and return types as the featured music method, and
            // differs only in its route.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<PostListItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsFeaturedItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Takes a NewsRelatedItemRequest so the server can choose posts related to a given item,
        /// and returns them in the same list type as the other news lists.
        /// </summary>
        public async Task<ObservableCollection<PostListItemViewModel>> GetNewsRelatedItemsAsync(NewsRelatedItemRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Posts to the related items route and forwards the caller's cancellation source.
            return await restService.PostAsync<NewsRelatedItemRequest, ObservableCollection<PostListItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsRelatedItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the news items starting from the given position.
        /// </summary>
        /// <returns>The news items.</returns>
        public async Task<ObservableCollection<PostListItemViewModel>> GetNewsItemsAsync(NewsRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Uses NewsRequest rather than LazyLoadingRequest, which lets this list carry its own
            // request fields while returning the usual PostListItemViewModel collection.
            return await restService.PostAsync<NewsRequest, ObservableCollection<PostListItemViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsItemsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the given news item.
        /// </summary>
        /// <returns>The news.</returns>
        public async Task<PostContentModel> GetNewsItemAsync(NewsItemRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Returns the full PostContentModel for one post, rather than the list view model used
            // by the paged methods.
            return await restService.PostAsync<NewsItemRequest, PostContentModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsItemRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the posts in the news category.
        /// </summary>
        /// <returns>The post collection.</returns>
        public async Task<ObservableCollection<PostCategoryViewModel>> GetNewsCategoriesAsync(NewsCategoryRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Shares NewsCategoryRequest with GetNewsCategoryAsync, but posts to the categories
            // route and returns a collection of categories instead of one.
            return await restService.PostAsync<NewsCategoryRequest, ObservableCollection<PostCategoryViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsCategoriesRoute, request, cancellationTokenSource: cancellationTokenSource);
        }

        /// <summary>
        /// Gets the posts in the given news category.
        /// </summary>
        /// <returns>The post collection.</returns>
        public async Task<PostCategoryViewModel> GetNewsCategoryAsync(NewsCategoryRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Posts to the single-category route and deserializes one PostCategoryViewModel.
            return await restService.PostAsync<NewsCategoryRequest, PostCategoryViewModel>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsCategoryRoute, request);
        }

        /// <summary>
        /// Gets the news authors.
        /// </summary>
        /// <returns>The news authors.</returns>
        public async Task<ObservableCollection<AuthorViewModel>> GetNewsAuthorsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null)
        {
            // Authors are paged with the same LazyLoadingRequest as the news lists, and come back
            // as AuthorViewModel objects.
            return await restService.PostAsync<LazyLoadingRequest, ObservableCollection<AuthorViewModel>>(ConstantsSystem.serverRESTUri, RESTConstants.GetNewsAuthorsRoute, request, cancellationTokenSource: cancellationTokenSource);
        }
    }
}
