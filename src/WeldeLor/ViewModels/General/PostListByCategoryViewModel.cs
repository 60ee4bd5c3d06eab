/*
 * Lists the news posts of one category. The constructor starts InitializeAsync without awaiting
 * it, and that method loads the first page of posts and the category's name, media and slug in
 * parallel on background threads. LoadMoreStoriesAsync then appends further pages, using the
 * number of items already loaded as the offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Interfaces.ViewModels;
using WeldeLor.Services;
using WeldeLor.Enumerators.General;
using Common.ViewModels.General;
using Common.Models.Requests;
using Common.Interfaces.Models;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;

namespace WeldeLor.ViewModels.General
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class PostListByCategoryViewModel : PostViewModelBase, IPostPageViewModel, IPostCategoryModel
    {
        /// <summary>
        /// Page size for both the initial load and each LoadMoreStoriesAsync call.
        /// </summary>
        int countToLoad = 10;

        INewsRESTService newsRESTService;

        /// <summary>
        /// Starts as an empty collection, so Count is 0 until the first page replaces it.
        /// </summary>
        ObservableCollection<PostListItemViewModel> relatedStories = new ObservableCollection<PostListItemViewModel>();
        public ObservableCollection<PostListItemViewModel> RelatedStories
        {
            get => relatedStories;
            set => this.RaiseAndSetIfChanged(ref relatedStories, value);
        }

        string name;
        public string Name
        {
            get => name;
            set { 
                this.RaiseAndSetIfChanged(ref name, value);
                // Tracking runs on every set and reports the News page, the ByCategories sub-page
                // and the category name.
                TrackingService.SetCurrentScreen<PostListByCategoryViewModel>($"{ENavigationPage.News}/{ENewsSubPage.ByCategories}/{value}");
            }
        }

        string media;
        public string Media
        {
            get => media;
            set => this.RaiseAndSetIfChanged(ref media, value);
        }

        string slug;
        public string Slug
        {
            get => slug;
            set => this.RaiseAndSetIfChanged(ref slug, value);
        }

        public PostListByCategoryViewModel(Guid? itemId)
            : base(itemId)
        {
            newsRESTService = ViewModelLocator.ResolveService<INewsRESTService>();

            InitializeAsync().ConfigureAwait(false);
        }

        public async Task InitializeAsync()
        {
            try
            {
                await Task.WhenAll(new List<Task>
                {
                    Task.Run(async () =>
                    {
                        // A null id becomes Guid.Empty here. Replaces the whole collection;
                        // LoadMoreStoriesAsync appends to whichever collection is current when it
                        // runs.
                        RelatedStories = await newsRESTService.GetNewsItemsAsync(new NewsRequest(itemIdToLoad.GetValueOrDefault(), 0, countToLoad), cancellationTokenSource);
                    }),

                    Task.Run(async () =>
                    {
                        // A null response leaves name, media and slug unset; otherwise ItemId is
                        // also replaced with the server's id.
                        var response = await newsRESTService.GetNewsCategoryAsync(new NewsCategoryRequest { Id = itemIdToLoad.GetValueOrDefault() }, cancellationTokenSource);

                        if (response != null)
                        { 
                            Name = response.Name;
                            Media = response.Media;
                            Slug = response.Slug;
                            ItemId = response.ItemId;
                        }
                    })
                });
            }
            catch (Exception e)
            {
                // The error is logged to App Center and swallowed, and a failure in one request
                // does not undo what the other one assigned.
                var properties = new Dictionary<string, string> { { "Message", "There was a problem when trying to initialize data." }, { "PostListByCategoryViewModel", "InitializeAsync" } };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, properties);
            }
        }

        /// <summary>
        /// With 10 items loaded, the request asks for offset 10 and count 10, so once those items
        /// are added the next call starts at 20.
        /// </summary>
        public async Task LoadMoreStoriesAsync()
        {
            (await newsRESTService.GetNewsItemsAsync(new NewsRequest(itemIdToLoad.GetValueOrDefault(), RelatedStories.Count, countToLoad), cancellationTokenSource)).ForEach(p => {
                // BeginInvokeOnMainThread queues the add without waiting, so items can appear
                // after this method has returned.
                if (!MainThread.IsMainThread)
                    MainThread.BeginInvokeOnMainThread(() => RelatedStories?.Add(p));
                else
                    RelatedStories?.Add(p);
            });
        }
    }
}
