using System.CodeDom.Compiler;
using System.Reactive.Disposables;

using WeldeLor.ViewModels.Podcast;

using ReactiveUI;
using ReactiveUI.XamForms;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using CachedImage = FFImageLoading.Forms.CachedImage;
using FFMediaElement = MediaManager.Forms.MediaElement;
using Grid = Xamarin.Forms.Grid;
using MediaElement = Xamarin.CommunityToolkit.UI.Views.MediaElement;

namespace WeldeLor.Views.Podcasts
{
    public partial class PodcastContentPage
    {
#pragma warning disable CS0169
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(PodcastContentPage));
            podcastContentPage = this.FindByName<ReactiveContentView<PodcastContentPageViewModel>>("podcastContentPage");
            backgroundImage = this.FindByName<CachedImage>("backgroundImage");
            gridVideo = this.FindByName<Grid>("gridVideo");
            VideoMediaElement = this.FindByName<MediaElement>("VideoMediaElement");
        }
#pragma warning restore CS0169
    }
}
