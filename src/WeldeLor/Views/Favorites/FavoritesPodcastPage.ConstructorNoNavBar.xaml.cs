/*
 * Builds the favorites podcast view from its compiled XAML, then flags it so a containing
 * NavigationPage shows no navigation bar.
 */
using Microsoft.Extensions.DependencyInjection;
using WeldeLor.ViewModels.Favorites;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPodcastPage : ReactiveUI.XamForms.ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        public FavoritesPodcastPage()
        {
            InitializeComponent();

            InitializePodcastsPage();

            // The flag is an attached property stored on this instance and read by a containing
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public void InitializePodcastsPage()
        {
        }
    }
}
