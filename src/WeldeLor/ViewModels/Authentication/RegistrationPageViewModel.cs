/*
 * Extends the profile form into a sign-up flow, adding a password field and commands to switch to
 * login, move on, sign up and open the legal pages. RegistrationStep tracks progress:
 * ContinueRegistration moves it to 1 once email and password are valid, and a successful sign-up
 * moves it to 2. Password is created and given its rule through overrides of the base hooks, which
 * the base constructor calls before this constructor wires the commands. Failures from the service
 * or the browser are reported to App Center Crashes instead of being thrown.
 */
using Common.Constants;
using Common.Enumerators.User;
using Common.ViewModels.General;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Constants;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.Services;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Authentication
{
    [Preserve(AllMembers = true)]
    public class RegistrationPageViewModel : ProfileViewModel
    {
        #region Private fields
        /// <summary>
        /// Starts at 0; the handlers below set it to 1 and then 2.
        /// </summary>
        private int registrationStep;

        private ValidatableObject<string> password;

        #endregion Private fields

        #region Public properties
        public int RegistrationStep
        {
            get => registrationStep;
            set => this.RaiseAndSetIfChanged(ref registrationStep, value);
        }

        public ValidatableObject<string> Password
        {
            get => password;
            set => this.RaiseAndSetIfChanged(ref password, value);
        }

        public AsyncCommand LoginCommand { get; set; }
        public AsyncCommand ContinueRegistrationCommand { get; set; }
        public AsyncCommand SignUpCommand { get; set; }
        public AsyncCommand OpenTermsAndConditionsCommand { get; set; }
        public AsyncCommand OpenPrivacyPolicyCommand { get; set; }
        #endregion Public properties

        #region Constructor

        public RegistrationPageViewModel()
        {
            LoginCommand = new AsyncCommand(LoginClickedAsync);
            ContinueRegistrationCommand = new AsyncCommand(ContinueRegistrationClickedAsync);
            SignUpCommand = new AsyncCommand(SignUpClickedAsync);
            OpenTermsAndConditionsCommand = new AsyncCommand(TermsAndConditionsClickedAsync);
            OpenPrivacyPolicyCommand = new AsyncCommand(PrivacyPolicyClickedAsync);
        }

        #endregion Constructor

        #region Private methods
        /// <summary>
        /// Email and Password are checked first; because the result is joined with &amp;&amp;, the
        /// profile fields are validated only when both of those pass.
        /// </summary>
        protected override bool AreFieldsValid()
        {
            var emailValid = Email.Validate();
            var passwordValid = Password.Validate();

            return emailValid && passwordValid && base.AreFieldsValid();
        }

        protected override void InitializeProperties()
        {
            // Password must exist before base.InitializeProperties, because that call ends in
            // AddValidationRules, whose override below adds a rule to Password.
            Password = new ValidatableObject<string>();

            base.InitializeProperties();
        }

        protected override void AddValidationRules()
        {
            Password.Validations.Add(new IsStrongPasswordRule
            {
                ValidationMessage = Language.Current.MessageValidationErrorPassword
            });

            base.AddValidationRules();
        }

        private Task LoginClickedAsync()
        {
            // Publishes the request on ReactiveUI's shared MessageBus; the handler itself finishes
            // synchronously.
            MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(1));

            return Task.CompletedTask;
        }

        private Task ContinueRegistrationClickedAsync()
        {
            // Both are validated in separate statements so each shows its own errors, even when
            // the first one fails.
            var emailValid = Email.Validate();
            var passwordValid = Password.Validate();

            if (emailValid && passwordValid)
            {
                // On failed validation the step stays unchanged.
                RegistrationStep = 1;
            }

            return Task.CompletedTask;
        }

        private async Task SignUpClickedAsync()
        {
            // When any field fails, nothing is sent and ErrorMessage is left as it was.
            if (AreFieldsValid())
            {
                try
                {
                    // A blank age-group or gender label is sent as null, so the placeholder
                    // MinValue and None values from InitializeProperties never reach the service;
                    // the country key is sent as is, and login name and phone are not collected
                    // here.
                    var registrationResult = await authorizationService.RegisterAsync(new UserViewModel
                    {
                        LoginName = string.Empty,
                        FirstName = FirstName.Value,
                        LastName = LastName.Value,
                        EmailAddress = Email.Value,
                        Password = Password.Value,
                        DayOfBirth = !string.IsNullOrWhiteSpace(AgeGroup.Value.Value) ? (DateTime?)AgeGroup.Value.Key : (DateTime?)null,
                        Gender = !string.IsNullOrWhiteSpace(Gender.Value.Value) ? (EUserGender?)Gender.Value.Key : (EUserGender?)null,
                        Country = Country.Value.Key,
                        Address = Address.Value,
                        Phone = null,
                        SubscribedToNewsletters = SubscribeToNewsletters.Value
                    });

                    // Only a Registered status advances to step 2; any other status is turned into
                    // a message by GetRegistrationErrorMessage and the step stays put.
                    if (registrationResult == Common.Enumerators.User.EUserRegistrationStatus.Registered)
                    {
                        ErrorMessage = Language.Current.MessageValidationInfoUserRegistered;

                        RegistrationStep = 2;
                    }
                    else
                    {
                        ErrorMessage = GetRegistrationErrorMessage(registrationResult);
                    }
                }
                catch (Exception ex)
                {
                    // These properties tag the crash report with the method it came from.
                    var messages = new Dictionary<string, string>
                    {
                        { "Message", "Error when trying to register user" },
                        { "RegistrationPageViewModel", "SignUpClickedAsync" }
                    };
                    Crashes.TrackError(ex, messages);

                    // The user sees a generic message, while the exception details go only to the
                    // crash report.
                    ErrorMessage = Language.Current.MessageValidationErrorUnknown;
                }
            }
        }

        private async Task TermsAndConditionsClickedAsync()
        {
            try
            {
                // If opening fails, the error is only reported and the user gets no message.
                await Browser.OpenAsync(ConstantsSystem.termsAndConditionsUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                var messages = new Dictionary<string, string>
                {
                    { "RegistrationPageViewModel", "TermsAndConditionsClickedAsync" }
                };
                Crashes.TrackError(ex, messages);
            }
        }

        private async Task PrivacyPolicyClickedAsync()
        {
            try
            {
                // Failures are handled the same way as for the terms link.
                await Browser.OpenAsync(ConstantsSystem.privacyPolicyUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                var messages = new Dictionary<string, string>
                {
                    { "RegistrationPageViewModel", "PrivacyPolicyClickedAsync" }
                };
                Crashes.TrackError(ex, messages);
            }
        }

        #endregion Private methods
    }
}
