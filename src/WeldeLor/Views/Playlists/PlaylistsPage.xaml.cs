/*
 * Shows playlists in an infinite-scroll page bound to PlaylistsPageViewModel, and on Android lets
 * its list view scroll inside a parent scroll container through a platform service.
 */
using WeldeLor.Controls;
using WeldeLor.ViewModels.Playlist;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Playlists;

[XamlCompilation(XamlCompilationOptions.Compile)]
[Preserve(AllMembers = true)]
public partial class PlaylistsPage : InfiniteScrollContentPage<PlaylistsPageViewModel>
{
    #region ------ Constructors ------

    public PlaylistsPage()
    {
        InitializeComponent();
    }

    #endregion

    #region ------ Events ------

    /// <summary>
    /// Enable Nested SfListView
    /// Call in platform project
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
    {
        // Other platforms skip the service lookup entirely.
        if (Device.RuntimePlatform == Device.Android)
        {
            // The cast assumes only an SfListView raises this handler; any other sender throws
            // InvalidCastException.
            DependencyService.Get<Interfaces.Views.IDependencyServiceListView>()
                .SetNestedScrollingEnabled((SfListView)sender);
        }
    }

    #endregion
}
