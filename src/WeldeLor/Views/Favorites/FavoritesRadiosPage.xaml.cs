/*
 * Code-behind for a XAML-compiled reactive view typed to FavoritesRadiosPageViewModel, with all
 * members marked to survive linking; it adds no logic beyond loading its markup.
 */
using Common.ViewModels.Radios;
using FFImageLoading.Forms;
using WeldeLor.ViewModels.Favorites;
using WeldeLor.Views.General;
using ReactiveUI.XamForms;
using Sharpnado.TaskLoaderView;
using Syncfusion.ListView.XForms;
using Common.Constants;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using WeldeLor.Controls;

namespace WeldeLor.Views.Favorites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class FavoritesRadiosPage : ReactiveContentView<FavoritesRadiosPageViewModel>
    {
        public FavoritesRadiosPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
