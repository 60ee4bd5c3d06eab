/*
 * Base class for podcast view models: resolves the audio and podcast services at construction and
 * exposes cached commands for playing, downloading and opening podcast items. PlayAsync first
 * awaits the podcast service's state lookup for the item, then wraps it in one MediaItemViewModel
 * and hands that to the audio service. Item selection pushes a content page for the item's id, and
 * derived view models bind these commands.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Enumerators.Settings;
using Common.Interfaces.ViewModels.Podcast;
using Common.Models.General;
using Common.ViewModels.General;
using Common.ViewModels.Podcast;
using WeldeLor.Interfaces.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Podcast
{
    /// <summary>
    /// This viewmodel implements the logic shared by the podcast viewmodels
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PodcastViewModelBase : ReactiveViewModelBase
    {
        #region Instance Variables

        protected IAudioService audioService;
        protected readonly IPodcastService podcastService;

        private IAsyncCommand<IPodcastItemAudioViewModel> playCommand;
        private IAsyncCommand<IPodcastItemAudioViewModel> downloadCommand;
        private Command<PodcastItemViewModel> itemSelectedCommand;


        #endregion

        #region Properties

        /// <summary>
        /// Each command is created on first read and then reused; with allowsMultipleExecutions
        /// false, a second tap while a run is still in progress does not start another.
        /// </summary>
        public IAsyncCommand<IPodcastItemAudioViewModel> PlayCommand =>
               playCommand ?? (playCommand = new AsyncCommand<IPodcastItemAudioViewModel>(PlayAsync, allowsMultipleExecutions: false));


        public IAsyncCommand<IPodcastItemAudioViewModel> DownloadCommand =>
            downloadCommand ?? (downloadCommand = new AsyncCommand<IPodcastItemAudioViewModel>(DownloadAsync, allowsMultipleExecutions: false));

        /// <summary>
        /// A plain synchronous Command, since navigation returns nothing to await.
        /// </summary>
        public Command<PodcastItemViewModel> ItemSelectedCommand =>
            itemSelectedCommand ?? (itemSelectedCommand = new Command<PodcastItemViewModel>(ItemSelected));



        #endregion

        #region Constructors

        public PodcastViewModelBase()
        {
            audioService = ViewModelLocator.ResolveService<IAudioService>();
            podcastService = ViewModelLocator.ResolveService<IPodcastService>();
        }

        #endregion

        #region Methods

        protected void ItemSelected(PodcastItemViewModel selectedItem) => GetPodcastAndShow(selectedItem);

        private Task DownloadAsync(IPodcastItemAudioViewModel podcast) => Task.CompletedTask;

        /// <summary>
        /// Nothing happens when the item or its Audio URL is null. The state lookup finishes before
        /// playback starts; unknown length becomes zero, a missing artist "Podcast", a missing
        /// cover an empty string, and IsPodcast marks the item as a podcast.
        /// </summary>
        protected async Task PlayAsync(IPodcastItemAudioViewModel podcast)
        {
            if (podcast != null && podcast.Audio != null)
            {
                //Set the states
                await podcastService.GetPodcastStatesAsync(new List<System.Guid> { podcast.ItemId });

                MediaItemViewModel create()
                {
                    return new MediaItemViewModel()
                    {
                        Id = podcast.ItemId,
                        Artist = podcast.Artist ?? "Podcast",
                        Title = podcast.Name,
                        CoverArtUrl = podcast.Media ?? String.Empty,
                        MediaUrl = podcast.Audio,
                        Length = podcast.Length ?? TimeSpan.Zero,
                        Type = EStreamType.Normal,
                        Format = EStreamFormat.Audio,
                        IsLive = false,
                        IsPodcast = true,
                    };
                }

                //Pass the media to play
                await audioService.PlayAsync(create());
            }
        }

        /// <summary>
        /// The content page is built from the selected item's ItemId and pushed through the shared
        /// navigation helper.
        /// </summary>
        protected void GetPodcastAndShow(PodcastItemViewModel selectedItem) => Common.Helpers.NavigationHelper.PushPage(new PodcastContentPageViewModel(selectedItem.ItemId));

        #endregion
    }
}
