using WeldeLor.ViewModels.Favorites;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPodcastPage : ReactiveUI.XamForms.ReactiveContentView<FavoritesPodcastPageViewModel>
    {
    }
}
