using FFImageLoading.Forms;
using MediaManager.Library;
using WeldeLor.Controls;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Podcast;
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
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
    }
}
