/*
 * Loads and arranges the data for the playlists overview page. The constructor starts
 * InitializeAsync without awaiting it. That method runs two background tasks in parallel: one
 * fetches categories, then playlist items, then groups the items under their categories; the other
 * fetches the latest playlists. Results land in bindable collections, and a failure in either task
 * is caught and reported to crash tracking with a message plus the class and method names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.ViewModels.Playlist;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Interfaces.ViewModels;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Playlist
{
    [Preserve(AllMembers = true)]
    public class PlaylistsPageViewModel : PlaylistViewModelBase, IPlaylistPageViewModel
    {
        private readonly IPlaylistRESTService playlistRESTService;

        private ObservableCollection<PlaylistCategoryItemViewModel> playlistCategories;
        public ObservableCollection<PlaylistCategoryItemViewModel> PlaylistCategories
        {
            get => playlistCategories;
            set => this.RaiseAndSetIfChanged(ref playlistCategories, value);
        }

        private ObservableCollection<PlaylistItemViewModel> playlistItems;
        public ObservableCollection<PlaylistItemViewModel> PlaylistItems
        {
            get => playlistItems;
            set => this.RaiseAndSetIfChanged(ref playlistItems, value);
        }

        private ObservableCollection<PlaylistItemViewModel> latestPlaylists;
        public ObservableCollection<PlaylistItemViewModel> LatestPlaylists
        {
            get => latestPlaylists;
            set => this.RaiseAndSetIfChanged(ref latestPlaylists, value);
        }

        /// <summary>
        /// Created here, unlike the other collections, because the grouping step clears it and adds
        /// to it instead of replacing it.
        /// </summary>
        private ObservableCollection<PlaylistCategoryViewModel> playlistsItemsByCategory = new ObservableCollection<PlaylistCategoryViewModel>();
        public ObservableCollection<PlaylistCategoryViewModel> PlaylistsItemsByCategory
        {
            get => playlistsItemsByCategory;
            set => this.RaiseAndSetIfChanged(ref playlistsItemsByCategory, value);
        }

        public PlaylistsPageViewModel()
        {
            playlistRESTService = ViewModelLocator.ResolveService<IPlaylistRESTService>();
            InitializeAsync().ConfigureAwait(false);
        }

        public async Task InitializeAsync()
        {
            try
            {
                // WhenAll waits for both branches. If either throws, the await rethrows and the
                // catch below reports the failure, while values already assigned by the other
                // branch remain in place.
                await Task.WhenAll(new List<Task>
                {
                    Task.Run(async () =>
                    {
                        // Categories are requested with the range 0 to int.MaxValue and items with
                        // 0 to 250. Grouping runs only after both assignments because it reads
                        // both properties.
                        PlaylistCategories = await playlistRESTService.GetPlaylistCategoryItemsAsync(new Common.Models.Requests.LazyLoadingRequest(0, int.MaxValue), cancellationTokenSource);
                        PlaylistItems = await playlistRESTService.GetPlaylistItemsAsync(new Common.Models.Requests.LazyLoadingRequest(0, 250), cancellationTokenSource);

                        await GeneratePlaylistItemsByCategoriesAsync();
                    }),
                    Task.Run(async () =>
                    {
                        // Returning the assignment makes this lambda a task that yields the
                        // collection; WhenAll only waits for it.
                        return LatestPlaylists = await playlistRESTService.GetPlaylistLatestItemsAsync(new Common.Models.Requests.LazyLoadingRequest(0, 15), cancellationTokenSource);
                    })
                });
            }
            catch (Exception ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                    {
                        { "Message", "There was a problem when trying to initialize data." },
                        { $"{nameof(PlaylistsPageViewModel)}", $"{nameof(InitializeAsync)}" }
                    };

                Crashes.TrackError(ex, properties);
            }
        }

        private async Task GeneratePlaylistItemsByCategoriesAsync()
        {
            await Task.Run(() =>
            {
                // Clear is posted to the main thread ahead of the Add calls below, so a bound view
                // sees the clear before the adds.
                Application.Current.Dispatcher.BeginInvokeOnMainThread(() => PlaylistsItemsByCategory.Clear());

                // Each category receives the items whose CategoryId equals its ItemId, and
                // categories left with no items are dropped. For example, with categories 1 and 2
                // and items in categories 1, 1 and 3, category 1 gets two items, category 2 is
                // left out, and the item in category 3 appears under no category.
                var result = PlaylistCategories?.Select(pc => new PlaylistCategoryViewModel
                {
                    ItemId = pc.ItemId,
                    Name = pc.Name,
                    Order = pc.Order,
                    PlaylistItems = PlaylistItems?
                        .Where(playlistItem => playlistItem.CategoryId == pc.ItemId)
                        .ToList()
                })
                .Where(pc => pc?.PlaylistItems?.Any() == true);

                // Each remaining category is added by its own main-thread post, in category order,
                // because the bound collection is changed on the UI thread.
                result?.OfType<PlaylistCategoryViewModel>()
                    ?.ToList()
                    ?.ForEach(playlistCategory => 
                    {
                        Application.Current.Dispatcher.BeginInvokeOnMainThread(() => 
                        {
                            PlaylistsItemsByCategory.Add(playlistCategory);
                        });
                    });
            });
        }
    }
}
