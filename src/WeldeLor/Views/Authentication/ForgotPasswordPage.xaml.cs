/*
 * Code-behind for a ReactiveUI content view, not a full page, that is typed to
 * ForgotPasswordViewModel and builds its compiled XAML layout.
 */
using WeldeLor.ViewModels.Authentication;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class ForgotPasswordPage : ReactiveContentView<ForgotPasswordViewModel>
    {
        public ForgotPasswordPage()
        {
            // Builds the controls declared in the matching XAML, so named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
