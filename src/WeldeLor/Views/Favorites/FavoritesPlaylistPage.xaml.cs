/*
 * Hosts the favorites playlist view as a ReactiveUI content view typed to
 * FavoritesPlaylistPageViewModel, with its layout defined in compiled XAML.
 */
namespace WeldeLor.Views.Favorites {
    
    
    /// <summary>
    /// FavoritesPlaylistPage
    /// </summary>
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FavoritesPlaylistPage : global::ReactiveUI.XamForms.ReactiveContentView<global::WeldeLor.ViewModels.Favorites.FavoritesPlaylistPageViewModel> {
        
        public FavoritesPlaylistPage() {
            // Builds the XAML-defined controls, so named elements stay null until this call
            // returns.
            this.InitializeComponent();
        }
    }
}
