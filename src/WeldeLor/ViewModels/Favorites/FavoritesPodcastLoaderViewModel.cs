/*
 * Groups three podcast collections into one loader result: continue-listening audio items,
 * favorite albums held as category view models, and favorite audio items.
 */
using System.Collections.ObjectModel;
using Common.ViewModels.Podcast;
using Common.Models.General;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesPodcastLoaderViewModel : ReactiveViewModelBase
	{
        #region Public Properties

        public ObservableCollection<PodcastItemAudioViewModel> ContinueListeningItems { get; set; }

        public ObservableCollection<PodcastCategoryViewModel> FavoriteAlbums { get; set; }

		public ObservableCollection<PodcastItemAudioViewModel> FavoriteItems { get; set; }

		#endregion
	}
}
