/*
 * Defines a reactive content view typed to FavoritesNewsPageViewModel, compiled from XAML and
 * marked so the linker keeps its members.
 */
using Common.Constants;
using WeldeLor.Controls;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesNewsPage : ReactiveContentView<FavoritesNewsPageViewModel>
    {
        public FavoritesNewsPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
