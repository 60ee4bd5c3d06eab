/*
 * Connects the profile view to its view model while the view is active. The view is enabled only
 * once loading finishes. The first-name and last-name entries edit their values in both directions
 * and show each field's validation state.
 */
namespace WeldeLor.Views.Authentication
{
    using System.Linq;
    using WeldeLor.ViewModels.Authentication;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ReactiveContentView<ProfilePageViewModel>
    {
        public ProfilePage()
        {
            InitializeComponent();
            // Each binding is passed to d, so it is disposed when the view deactivates and created
            // again on the next activation.
            this.WhenActivated(d =>
            {
                d(this.OneWayBind(ViewModel, x => x.IsLoaded, x => x.IsEnabled));
                d(this.Bind(ViewModel, x => x.FirstName.Value, x => x.FirstNameEntry.Text));
                // Only the first error is shown, and a null error list gives null text.
                d(this.OneWayBind(ViewModel, x => x.FirstName.Errors, x => x.FirstNameEntry.ErrorText, errors => errors?.FirstOrDefault()));
                d(this.OneWayBind(ViewModel, x => x.FirstName.IsValid, x => x.FirstNameEntry.HasError, isValid => !isValid));
                d(this.Bind(ViewModel, x => x.LastName.Value, x => x.LastNameEntry.Text));
                d(this.OneWayBind(ViewModel, x => x.LastName.Errors, x => x.LastNameEntry.ErrorText, errors => errors?.FirstOrDefault()));
                d(this.OneWayBind(ViewModel, x => x.LastName.IsValid, x => x.LastNameEntry.HasError, isValid => !isValid));
            });
        }
    }
}
