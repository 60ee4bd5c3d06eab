using WeldeLor.ViewModels.Favorites;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    public partial class FavoritesPodcastPage : ReactiveUI.XamForms.ReactiveContentView<FavoritesPodcastPageViewModel>
    {
    }
}
