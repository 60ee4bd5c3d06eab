/*
 * Registration view that moves keyboard focus to the first-name entry each time the step-two
 * layout becomes visible.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using WeldeLor.ViewModels.Authentication;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ReactiveContentView<RegistrationPageViewModel>
	{
		public RegistrationPage ()
		{
			InitializeComponent();
        }

        async void Step2Layout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Also checks the new value, because hiding the layout raises the same IsVisible
            // change and must not move focus.
            if (e.PropertyName == nameof(Step2Layout.IsVisible) && Step2Layout.IsVisible)
            {
                // Focus waits 250 milliseconds after the layout turns visible.
                await Task.Delay(250);
                FirstNameEntry.Focus();
            }
        }
    }
}
