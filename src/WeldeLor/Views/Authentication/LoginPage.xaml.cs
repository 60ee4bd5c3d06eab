using WeldeLor.ViewModels.Authentication;
using ReactiveUI.XamForms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
    /// <summary>
    /// The login tab of AuthenticationPage: e-mail, password and the login, forgotten-password
    /// and skip commands of its LoginPageViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class LoginPage : ReactiveContentView<LoginPageViewModel>
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
