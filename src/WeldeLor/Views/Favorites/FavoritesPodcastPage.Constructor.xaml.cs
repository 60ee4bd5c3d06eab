/*
 * Creates a reactive content view for FavoritesPodcastPageViewModel and builds its XAML layout on
 * construction.
 */
using WeldeLor.ViewModels.Favorites;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        public FavoritesPodcastPage()
        {
            // Loads the compiled XAML, so named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
