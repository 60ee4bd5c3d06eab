/*
 * Code-behind for a XAML-compiled reactive view whose ViewModel is typed as
 * PlaylistContentPageViewModel.
 */
using Xamarin.Forms.Xaml;
using ReactiveUI.XamForms;
using WeldeLor.ViewModels.Playlist;

namespace WeldeLor.Views.Playlists
{
    [global::Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PlaylistContentPage : ReactiveUI.XamForms.ReactiveContentView<PlaylistContentPageViewModel>
    {
        public PlaylistContentPage()
        {
            // Builds the child elements declared in the XAML, so named elements are usable only
            // after this call.
            InitializeComponent();
        }
    }
}
