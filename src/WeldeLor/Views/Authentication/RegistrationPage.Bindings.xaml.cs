/*
 * Builds the registration view's second step in code and connects its controls to the registration
 * view model through ReactiveUI bindings. The constructor loads the XAML, takes a view model from
 * the locator, appends two choice pickers, two link labels and a Continue button to Step2Layout,
 * then registers bindings. Those bindings are created each time the view activates and disposed
 * through the activation's disposable when it deactivates. Entry text and picker selections are
 * bound both ways to the view model's Value properties, while validity flags and error lists
 * mostly flow one way into the controls' error display.
 */
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;

namespace WeldeLor.Views.Authentication
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ReactiveContentView<WeldeLor.ViewModels.Authentication.RegistrationPageViewModel>
    {
        /// <summary>
        /// Created here rather than in XAML; it is added to Step2Layout last, so it sits below the
        /// pickers and link labels.
        /// </summary>
        private readonly Button ContinueButton = new Button { Text = "Continue" };

        private readonly TapGestureRecognizer TermsAndConditionsTapGesture = new TapGestureRecognizer();

        private readonly TapGestureRecognizer PrivacyPolicyTapGesture = new TapGestureRecognizer();

        private readonly Label TermsAndConditionsLabel = new Label { Text = "Terms and conditions" };

        private readonly Label PrivacyPolicyLabel = new Label { Text = "Privacy policy" };

        /// <summary>
        /// ChoicesBindingName names the property of each choice item that the field displays, so
        /// items in AgeGroups are shown by their Value.
        /// </summary>
        private readonly MaterialTextField AgeGroupPicker = new MaterialTextField
        {
            InputType = MaterialTextFieldInputType.Choice,
            ChoicesBindingName = "Value",
            Placeholder = "Age group"
        };

        private readonly MaterialTextField GenderPicker = new MaterialTextField
        {
            InputType = MaterialTextFieldInputType.Choice,
            ChoicesBindingName = "Value",
            Placeholder = "Gender"
        };

        public RegistrationPage()
        {
            // Must run first, because AddStep2Controls adds children to Step2Layout and the
            // bindings target entries that InitializeComponent creates.
            InitializeComponent();

            // Resolved from the app's container (ViewModelLocator); null when the view model is not
            // registered there, and the page then takes the one its BindingContext brings.
            this.ViewModel = WeldeLor.ViewModels.ViewModelLocator.ResolveService<WeldeLor.ViewModels.Authentication.RegistrationPageViewModel>();

            AddStep2Controls();

            BindingExpressionsSetup();
        }

        /// <summary>
        /// Reacts only when IsVisible changes to true. Hiding the layout, or any other property
        /// change, does nothing.
        /// </summary>
        async void Step2Layout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Step2Layout.IsVisible) && Step2Layout.IsVisible)
            {
                // Focus is moved 250 ms after the layout becomes visible rather than in the same
                // change notification.
                await Task.Delay(250);
                FirstNameEntry.Focus();
            }
        }

        private void AddStep2Controls()
        {
            // Labels have no command of their own, so the tap recognizers carry the commands that
            // are bound on activation.
            TermsAndConditionsLabel.GestureRecognizers.Add(TermsAndConditionsTapGesture);
            PrivacyPolicyLabel.GestureRecognizers.Add(PrivacyPolicyTapGesture);

            // The order of these Add calls is the on-screen order within Step2Layout, after any
            // children it already has from the XAML.
            Step2Layout.Children.Add(AgeGroupPicker);
            Step2Layout.Children.Add(GenderPicker);
            Step2Layout.Children.Add(TermsAndConditionsLabel);
            Step2Layout.Children.Add(PrivacyPolicyLabel);
            Step2Layout.Children.Add(ContinueButton);
        }

        private void BindingExpressionsSetup()
        {
            // The lambda runs on every activation, and each binding registered through
            // DisposeWith(d) is torn down on deactivation, so bindings are not stacked across
            // activations.
            this.WhenActivated(d =>
            {
                // When no view model is present at activation, none of the bindings below are
                // created for that activation.
                if (this.ViewModel == null)
                    return;

                #region Bindings

                this.OneWayBind(this.ViewModel,
                        vm => vm.ContinueRegistrationCommand,
                        v => v.ContinueButton.Command).DisposeWith(d);

                // Password binds Value, IsValid and Errors two-way straight onto the entry, unlike
                // the name fields, which convert validity and errors one way.
                this.Bind(this.ViewModel,
                        vm => vm.Password.Value,
                        v => v.PasswordEntry.Text)
                    .DisposeWith(d);

                this.Bind(this.ViewModel,
                        vm => vm.Password.IsValid,
                        v => v.PasswordEntry.IsValid)
                    .DisposeWith(d);

                this.Bind(this.ViewModel,
                        vm => vm.Password.Errors,
                        v => v.PasswordEntry.Errors)
                    .DisposeWith(d);

                // Pressing return in the password entry runs the same command as the Continue
                // button.
                this.OneWayBind(this.ViewModel,
                                vm => vm.ContinueRegistrationCommand,
                                v => v.PasswordEntry.ReturnCommand).DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.OpenTermsAndConditionsCommand,
                        v => v.TermsAndConditionsTapGesture.Command).DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.OpenPrivacyPolicyCommand,
                        v => v.PrivacyPolicyTapGesture.Command).DisposeWith(d);

                this.Bind(this.ViewModel,
                        vm => vm.FirstName.Value,
                        v => v.FirstNameEntry.Text)
                    .DisposeWith(d);

                // Inverted, because the field shows an error when the value is invalid: IsValid
                // false gives HasError true.
                this.OneWayBind(this.ViewModel,
                        vm => vm.FirstName.IsValid,
                        v => v.FirstNameEntry.HasError,
                        isValid => !isValid)
                    .DisposeWith(d);

                // Only the first error is shown. A null list gives null through the
                // null-conditional, and an empty list gives null through FirstOrDefault, so
                // ErrorText is cleared in both cases.
                this.OneWayBind(this.ViewModel,
                        vm => vm.FirstName.Errors,
                        v => v.FirstNameEntry.ErrorText,
                        errors => errors?.FirstOrDefault())
                    .DisposeWith(d);

                this.Bind(this.ViewModel,
                        vm => vm.LastName.Value,
                        v => v.LastNameEntry.Text)
                    .DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.LastName.IsValid,
                        v => v.LastNameEntry.HasError,
                        isValid => !isValid)
                    .DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.LastName.Errors,
                        v => v.LastNameEntry.ErrorText,
                        errors => errors?.FirstOrDefault())
                    .DisposeWith(d);

                // The conversion passes the collection through unchanged and only sets the type
                // the Choices property receives.
                this.OneWayBind(this.ViewModel,
                        vm => vm.AgeGroups,
                        v => v.AgeGroupPicker.Choices,
                        ageGroups => ageGroups)
                    .DisposeWith(d);

                // Two-way, so a choice made in the picker is written back to AgeGroup.Value, and a
                // value set in the view model selects the matching choice.
                this.Bind(this.ViewModel,
                        vm => vm.AgeGroup.Value,
                        v => v.AgeGroupPicker.SelectedChoice)
                    .DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.AgeGroup.IsValid,
                        v => v.AgeGroupPicker.HasError,
                        isValid => !isValid)
                    .DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.AgeGroup.Errors,
                        v => v.AgeGroupPicker.ErrorText,
                        errors => errors?.FirstOrDefault())
                    .DisposeWith(d);

                this.OneWayBind(this.ViewModel,
                        vm => vm.Genders,
                        v => v.GenderPicker.Choices,
                        genders => genders)
                    .DisposeWith(d);

                // Gender binds only its choices and its selection, so the gender picker receives
                // no HasError or ErrorText from the view model.
                this.Bind(this.ViewModel,
                        vm => vm.Gender.Value,
                        v => v.GenderPicker.SelectedChoice)
                    .DisposeWith(d);

                #endregion
            });
        }
    }
}
