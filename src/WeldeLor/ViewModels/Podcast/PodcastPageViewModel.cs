/*
 * Podcast landing page view model. The constructor resolves the podcast REST service, wires
 * category selection and starts InitializeAsync without awaiting it. InitializeAsync fetches the
 * latest podcasts and the categories in parallel and assigns each collection as its own request
 * finishes, reporting any failure to App Center. Selecting a category pushes an album page for
 * that category's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Models.Requests;
using Common.ViewModels.Podcast;
using WeldeLor.Interfaces.Services.REST;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Podcast
{
    /// <summary>
    /// This viewmodel implements the logic for the PodcastPage
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PodcastPageViewModel : PodcastViewModelBase
    {
        #region Instance Variables

        IPodcastRESTService podcastRESTService;

        #endregion

        #region Properties

        /// <summary>
        /// List of category groups
        /// </summary>
        ObservableCollection<PodcastCategoryViewModel> categories;
        public ObservableCollection<PodcastCategoryViewModel> Categories
        {
            get => categories;
            set => this.RaiseAndSetIfChanged(ref categories, value);
        }

        ObservableCollection<PodcastItemViewModel> latestPodcasts;
        public ObservableCollection<PodcastItemViewModel> LatestPodcasts
        {
            get => latestPodcasts;
            set => this.RaiseAndSetIfChanged(ref latestPodcasts, value);
        }

        #endregion

        #region Commands

        public ICommand CategorySelectedCommand { get; set; }

        #endregion

        #region Constructors

        public PodcastPageViewModel()
        {
            podcastRESTService =
                ViewModelLocator.ResolveService<IPodcastRESTService>();

            CategorySelectedCommand = new Command<PodcastCategoryViewModel>(CategorySelected);

            // Not awaited; exceptions are caught inside InitializeAsync, and the collections stay
            // null until their requests return.
            InitializeAsync().ConfigureAwait(continueOnCapturedContext: false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the latest podcasts and the podcast categories.
        /// </summary>
        /// <returns></returns>
        public async Task InitializeAsync()
        {
            try
            {
                // Load all of the data

                await Task.WhenAll(new List<Task>()
                {
                    Task.Run(async () =>
                    {
                    // The two requests differ only in the second LazyLoadingRequest argument: 15
                    // here, int.MaxValue for categories.
                    LatestPodcasts = await podcastRESTService.GetPodcastLatestItemsAsync(new LazyLoadingRequest(0, 15), cancellationTokenSource);
                    }),
                    Task.Run(async () =>
                    {
                    // If one request throws, WhenAll still waits for the other, so one collection
                    // can be filled even when an error is reported.
                    Categories = await podcastRESTService.GetPodcastCategoryItemsAsync(new LazyLoadingRequest(0, int.MaxValue), cancellationTokenSource);
                    })
                });
            }
            catch (Exception ex)
            {
                var eventProperties = new Dictionary<string, string>() { { "Message", "There was a problem when trying to initialize data." }, { nameof(PodcastPageViewModel), nameof(InitializeAsync) } };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, eventProperties);
            }
        }

        /// <summary>
        /// The album page is built from the selected category's ItemId and pushed through the
        /// shared navigation helper.
        /// </summary>
        private void CategorySelected(PodcastCategoryViewModel categoryItem) => Common.Helpers.NavigationHelper.PushPage(new PodcastAlbumPageViewModel(categoryItem.ItemId));

        #endregion
    }
}
