/*
 * Base for the playlist screens. It resolves the audio service once and exposes lazily created
 * commands to play an item, open a playlist's content page and handle downloads. Playing turns the
 * chosen item into a MediaItemViewModel and hands it to the audio service.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Interfaces.Models;
using Common.ViewModels.General;
using Common.ViewModels.Playlist;
using WeldeLor.Interfaces.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Playlist
{
    [Preserve(AllMembers = true)]
    public class PlaylistViewModelBase : Common.Models.General.ReactiveViewModelBase
    {
        protected IAudioService audioService;

        private IAsyncCommand<IAudioItemModel> playCommand;
        /// <summary>
        /// ??= creates each command on its first read and returns that same instance on every later
        /// read, so all bindings share one command.
        /// </summary>
        public IAsyncCommand<IAudioItemModel> PlayCommand => playCommand ??= new AsyncCommand<IAudioItemModel>(PlayAsync);

        private Command<PlaylistItemAudioViewModel> downloadCommand;
        public Command<PlaylistItemAudioViewModel> DownloadCommand => downloadCommand ??= new Command<PlaylistItemAudioViewModel>(Download);

        private Command<PlaylistItemViewModel> itemSelectedCommand;
        public Command<PlaylistItemViewModel> ItemSelectedCommand => itemSelectedCommand ??= new Command<PlaylistItemViewModel>(ItemSelected);

        public PlaylistViewModelBase()
            => audioService = ViewModelLocator.ResolveService<IAudioService>();

        /// <summary>
        /// Opens the content page for the selected item's ItemId through the navigation helper.
        /// </summary>
        private void ItemSelected(PlaylistItemViewModel selectedItem)
            => NavigationHelper.PushPage(new PlaylistContentPageViewModel(selectedItem.ItemId));

        private void Download(PlaylistItemAudioViewModel playlist)
        {
        }

        private async Task PlayAsync(IAudioItemModel playlist)
        {
            // Items with no audio are ignored. A missing artist falls back to the text Playlist
            // and missing media to an empty cover URL, so an item with Artist and Media both null
            // plays as artist Playlist with no cover art.
            if (playlist != null && playlist.Audio != null)
            {
                MediaItemViewModel mediaItem = new MediaItemViewModel
                {
                    Id = playlist.ItemId,
                    Artist = playlist.Artist ?? "Playlist",
                    Title = playlist.Name,
                    CoverArtUrl = playlist.Media ?? string.Empty,
                    MediaUrl = playlist.Audio,
                    Type = Common.Enumerators.Settings.EStreamType.Normal,
                    Format = Common.Enumerators.Settings.EStreamFormat.Audio,
                    IsLive = false
                };

                await audioService.PlayAsync(mediaItem);
            }
        }
    }
}
