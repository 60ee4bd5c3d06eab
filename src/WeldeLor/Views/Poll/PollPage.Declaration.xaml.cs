using WeldeLor.ViewModels.Favorites;
using System.Runtime.CompilerServices;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace WeldeLor.Views.Poll
{
    public partial class PollPage : ReactiveContentView<PollPageViewModel>
	{
	}
}
