using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.ViewModels.Podcast;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI;
using ReactiveUI.XamForms;
using Syncfusion.SfRotator.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PodcastItemAudioViewModel = Common.ViewModels.Podcast.PodcastItemAudioViewModel;

namespace WeldeLor.Views.Favorites
{
    public partial class FavoritesPodcastPage : ReactiveContentView<FavoritesPodcastPageViewModel>
    {
        
    }
}
