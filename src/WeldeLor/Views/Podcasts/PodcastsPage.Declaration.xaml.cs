using WeldeLor.ViewModels.Podcast;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Podcasts
{
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
    }
}
