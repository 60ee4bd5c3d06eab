/*
 * Reactive content view typed to RadiosPageViewModel whose constructor builds its compiled XAML
 * layout.
 */
using WeldeLor.ViewModels.Radios;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios {
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel> {
		public RadiosPage() {
			// Creates the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
