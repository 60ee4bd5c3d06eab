/*
 * Holds the one collection of bookmarked news items that the news favorites loader returns as its
 * result.
 */
using Common.Models.General;
using Common.ViewModels.General;
using System.Collections.ObjectModel;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesNewsLoaderViewModel : ReactiveViewModelBase
	{

		#region Public Properties

		public ObservableCollection<PostListItemViewModel> BookmarkedNewsItems { get; set; }

		#endregion
	}
}
