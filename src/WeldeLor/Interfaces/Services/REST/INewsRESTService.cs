/*
 * Declares the asynchronous news calls. Post lists come back as observable collections of
 * PostListItemViewModel, one post's content as a PostContentModel, and categories as
 * PostCategoryViewModel. Only the two featured getters take a plain LazyLoadingRequest; the others
 * take news request types, and the NewsCategoryRequest type serves both the category list and a
 * single category. Every method takes an optional CancellationTokenSource defaulting to null.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.General;
using Common.Models.Requests;
using Common.ViewModels.General;
using WeldeLor.ViewModels.General;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// News calls: featured, latest, related and category posts, one post's content and the categories.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface INewsRESTService
    {
        Task<ObservableCollection<PostListItemViewModel>> GetNewsFeaturedMusicItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PostListItemViewModel>> GetNewsFeaturedItemsAsync(LazyLoadingRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PostListItemViewModel>> GetNewsRelatedItemsAsync(NewsRelatedItemRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PostListItemViewModel>> GetNewsItemsAsync(NewsRequest request, CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// The only call here whose result is a model rather than a view model.
        /// </summary>
        Task<PostContentModel> GetNewsItemAsync(NewsItemRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<ObservableCollection<PostCategoryViewModel>> GetNewsCategoriesAsync(NewsCategoryRequest request, CancellationTokenSource cancellationTokenSource = null);

        Task<PostCategoryViewModel> GetNewsCategoryAsync(NewsCategoryRequest request, CancellationTokenSource cancellationTokenSource = null);
    }
}
