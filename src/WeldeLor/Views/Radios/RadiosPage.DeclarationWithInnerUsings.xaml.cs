namespace WeldeLor.Views.Radios
{
	using Common.ViewModels.Podcast;
	using WeldeLor.ViewModels.Radios;
	using ReactiveUI;
	using ReactiveUI.XamForms;
	using System.Reactive;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;

	public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
	{

	}
}
