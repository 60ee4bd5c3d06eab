/*
 * Holds the favorite radios collection as a single result object for a loader to display.
 */
using Common.Models.General;
using Common.ViewModels.Radios;
using System.Collections.ObjectModel;

namespace WeldeLor.ViewModels.Favorites
{
    public class FavoritesRadiosLoaderViewModel : ReactiveViewModelBase
    {
        public ObservableCollection<RadioViewModel> FavoriteRadios { get; set; }
    }
}
