/*
 * Code-behind for a compiled XAML view typed to FavoritesPageViewModel; Preserve keeps its members
 * from linker removal.
 */
using WeldeLor.Resources.Dictionaries;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPage : ReactiveContentView<FavoritesPageViewModel>
    {
        public FavoritesPage()
        {
            // Builds the controls declared in XAML, so it must run before anything touches them.
            InitializeComponent();
        }
    }
}
