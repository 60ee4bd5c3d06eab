namespace WeldeLor.Views.Radios
{
	using Common.ViewModels.Podcast;
	using WeldeLor.ViewModels.Radios;
	using ReactiveUI;
	using ReactiveUI.XamForms;
	using Syncfusion.XForms.TextInputLayout;
	using System.Reactive;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;

	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
	{

	}
}
