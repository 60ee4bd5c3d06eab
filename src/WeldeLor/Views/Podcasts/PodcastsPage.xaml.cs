using WeldeLor.ViewModels.Podcast;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Podcasts
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
        /// <summary>
        /// One view for the newest podcasts and category lists; on Android each list gets nested
        /// scrolling once loaded so it scrolls inside the page.
        /// </summary>
        public PodcastsPage()
        {
            InitializeComponent();

            // Both lists share one handler, which acts on whichever list raised the event.
            LatestPodcastTile.Loaded += ListView_Loaded;
            CategoryTile.Loaded += ListView_Loaded;
        }

        ~PodcastsPage()
        {
            LatestPodcastTile.Loaded -= ListView_Loaded;
            CategoryTile.Loaded -= ListView_Loaded;
        }

        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // The cast assumes only SfListView instances are subscribed, as in the constructor.
            if (Device.RuntimePlatform == "Android")
                DependencyService.Get<WeldeLor.Interfaces.Views.IDependencyServiceListView>().SetNestedScrollingEnabled((SfListView)sender);
        }
    }
}
