/*
 * Holds the collection of favorite playlists that the playlist favorites loader returns as its
 * single result.
 */
using Common.ViewModels.Playlist;
using System.Collections.ObjectModel;
using Common.Models.General;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesPlaylistLoaderViewModel : ReactiveViewModelBase
    {

        #region Public Properties

        public ObservableCollection<PlaylistItemViewModel> FavoritePlaylistItems { get; set; }

        #endregion
    }
}
