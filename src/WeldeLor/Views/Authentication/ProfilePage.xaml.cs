/*
 * Declares a XAML view typed to ProfilePageViewModel through ReactiveUI, compiled ahead of time,
 * with all members kept from linker removal.
 */
using WeldeLor.Abstracts;
using WeldeLor.Resources.Localize;
using WeldeLor.ViewModels.Authentication;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class ProfilePage : ReactiveContentView<ProfilePageViewModel>
    {
        public ProfilePage()
        {
            // Loads the XAML layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
