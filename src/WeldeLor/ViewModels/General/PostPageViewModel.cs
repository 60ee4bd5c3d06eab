/*
 * Drives the news home page, which has no item of its own. The constructor starts four parallel
 * background requests for featured stories, two rows of home categories and the first page of
 * latest stories. LoadMoreStoriesAsync pages in further latest stories. The two commands push
 * either a single-post page or a category list page, built from the tapped item's ItemId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Interfaces.ViewModels;
using Common.Models.Requests;
using Common.ViewModels.General;
using Common.Helpers;
using ReactiveUI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.General
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class PostPageViewModel : PostViewModelBase, IPostPageViewModel
    {
        /// <summary>
        /// Page size for the latest stories, used both at load time and for each further page.
        /// </summary>
        int countToLoad = 10;

        INewsRESTService newsRESTService;

        /// <summary>
        /// Starts empty, so the latest-stories request in InitializeAsync reads Count as 0 and uses
        /// it as its offset.
        /// </summary>
        ObservableCollection<PostListItemViewModel> latestStories = new ObservableCollection<PostListItemViewModel>();

        ObservableCollection<PostListItemViewModel> featuredStories;
        public ObservableCollection<PostListItemViewModel> FeaturedStories
        {
            get => featuredStories;
            set => this.RaiseAndSetIfChanged(ref featuredStories, value);
        }

        public ObservableCollection<PostListItemViewModel> LatestStories
        {
            get => latestStories;
            set => this.RaiseAndSetIfChanged(ref latestStories, value);
        }

        ObservableCollection<PostCategoryViewModel> firstRowCategories;
        public ObservableCollection<PostCategoryViewModel> FirstRowCategories
        {
            get => firstRowCategories;
            set => this.RaiseAndSetIfChanged(ref firstRowCategories, value);
        }

        ObservableCollection<PostCategoryViewModel> secondRowCategories;
        public ObservableCollection<PostCategoryViewModel> SecondRowCategories
        {
            get => secondRowCategories;
            set => this.RaiseAndSetIfChanged(ref secondRowCategories, value);
        }

        public ICommand FeatureStoriesCommand { get; set; }
        public ICommand CategorySelectedCommand { get; set; }

        /// <summary>
        /// SetupUI runs before InitializeAsync starts. Because it is a virtual call from the
        /// constructor, an override runs before the derived class's constructor body.
        /// </summary>
        public PostPageViewModel()
            : base(null)
        {
            newsRESTService = ViewModelLocator.ResolveService<INewsRESTService>();

            FeatureStoriesCommand = new Command<PostListItemViewModel>(FeaturedStoriesClicked);
            CategorySelectedCommand = new Command<PostCategoryViewModel>(CategorySelected);

            SetupUI();
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Initialize all fields on long running tasks.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                await Task.WhenAll(new List<Task>
                {
                    Task.Run(async () =>
                    {
                        // Requests featured items with paging values 0 and 5.
                        FeaturedStories = await newsRESTService.GetNewsFeaturedItemsAsync(new LazyLoadingRequest(0, 5), cancellationTokenSource);
                    }),
                    // Get first row of Home filters
                    Task.Run(async () =>
                    {
                        // Asks for the Home category type with paging values 0 and 100; the second
                        // row uses the same range with Home_SpecialCategories.
                        FirstRowCategories = await newsRESTService.GetNewsCategoriesAsync(new NewsCategoryRequest((int)ENewsCategoryType.Home, 0, 100), cancellationTokenSource);
                    }),
                    // Get second row of Home filters
                    Task.Run(async () =>
                    {
                        SecondRowCategories = await newsRESTService.GetNewsCategoriesAsync(new NewsCategoryRequest((int)ENewsCategoryType.Home_SpecialCategories, 0, 100), cancellationTokenSource);
                    }),
                    // Latest
                    Task.Run(async () =>
                    {
                        // Replaces the collection object instead of appending to the current one.
                        LatestStories = await newsRESTService.GetNewsItemsAsync(new NewsRequest(LatestStories.Count, countToLoad), cancellationTokenSource);
                    })
                });
            }
            catch (Exception e)
            {
                // The error is logged to App Center and swallowed, and requests that succeeded
                // keep their results.
                var properties = new Dictionary<string, string> { { "Message", "There was a problem when trying to initialize data." }, { "PostPageViewModel", "InitializeAsync" } };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, properties);
            }
        }

        /// <summary>
        /// Loads more "Latest" stories.
        /// </summary>
        public async Task LoadMoreStoriesAsync()
        {
            (await newsRESTService.GetNewsItemsAsync(new NewsRequest(LatestStories.Count, countToLoad), cancellationTokenSource)).ForEach(p => {
                // The offset is the number of latest stories already held. For example, it is 10
                // after the initial load, so the next page starts at item 10. Each add is posted
                // to the main thread when this code runs elsewhere.
                if (!MainThread.IsMainThread)
                    MainThread.BeginInvokeOnMainThread(() => LatestStories?.Add(p));
                else
                    LatestStories?.Add(p);
            });
        }

        void FeaturedStoriesClicked(PostListItemViewModel selectedItem)
        {
            GetPostAndShow(selectedItem);
        }

        protected override void GetPostAndShow(PostListItemViewModel selectedItem)
        {
            // Opens a post page for the tapped item; that view model starts its own loading in its
            // constructor.
            NavigationHelper.PushPage(new PostContentViewModel(selectedItem.ItemId));
        }

        protected void CategorySelected(PostCategoryViewModel categoryItem)
        {
            // Opens the category list page for the chosen category's ItemId, and that page loads
            // its posts on construction.
            NavigationHelper.PushPage(new PostListByCategoryViewModel(categoryItem.ItemId));
        }

        /// <summary>
        /// Empty here and called once from the constructor, so derived classes can add setup by
        /// overriding it.
        /// </summary>
        public virtual void SetupUI()
        {
        }
    }
}
