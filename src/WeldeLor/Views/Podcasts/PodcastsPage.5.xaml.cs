using FFImageLoading.Forms;
using MediaManager.Library;
using WeldeLor.Controls;
using WeldeLor.Controls.TapGestureRecognizer;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Podcast;
using WeldeLor.ViewModels.Video;
using WeldeLor.Views.Download;
using WeldeLor.Views.Genre;
using WeldeLor.Views.Home;
using WeldeLor.Views.Subscribe;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Command = ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>;

namespace WeldeLor.Views.Podcasts
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
    }
}
