/*
 * Creates a list view for the radios page whose items come from the view model's LatestPodcasts
 * property through a binding.
 */
using Common;
using Common.ViewModels.Radios;
using WeldeLor.ViewModels.Radios;
using ReactiveUI;
using ReactiveUI.XamForms;
using Common.ViewModels.Podcast;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel> {
        /// <summary>
        /// Starts as null and is set only when InitializeLatestPodcasts runs.
        /// </summary>
        private SfListView LatestPodcasts;

        private void InitializeLatestPodcasts() {
            this.LatestPodcasts = new SfListView();
            // The path is matched by name against the BindingContext at runtime, and nameof keeps
            // it in step if the view model property is renamed.
            this.LatestPodcasts.SetBinding(SfListView.ItemsSourceProperty, nameof(RadiosPageViewModel.LatestPodcasts));
        }
    }
}
