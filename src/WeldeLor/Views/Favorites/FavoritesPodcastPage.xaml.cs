using WeldeLor.Services.AnalyticsAndCrashes;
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
        /// <summary>
        /// Constructed from XAML; the view model comes from the BindingContext or ViewModel
        /// property that ReactiveContentView supplies.
        /// </summary>
        public FavoritesPodcastPage()
        {
            // Must run first, since it builds the XAML tree and the named elements do not exist
            // before it.
            InitializeComponent();
        }
    }
}
