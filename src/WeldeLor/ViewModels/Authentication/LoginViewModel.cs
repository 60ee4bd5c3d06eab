/*
 * Base for the authentication page view models. It owns the validated email field, the
 * ErrorMessage text shown to the user, and three mappings from server status values to localized
 * messages. Its constructor creates the email field and then attaches its rules, so derived
 * constructors can rely on Email being ready. Derived classes call a mapping after an
 * authorization-service call and put the result into ErrorMessage.
 */
using Common.Models.General;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using ReactiveUI;
using System.Dynamic;

namespace WeldeLor.ViewModels.Authentication
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class LoginViewModel : ReactiveViewModelBase
    {
        #region Fields
        private ValidatableObject<string> email = null!;
        private string errorMessage = null!;
        #endregion

        #region Properties
        public ValidatableObject<string> Email { get => email; set => this.RaiseAndSetIfChanged(ref email, value); }
        /// <summary>
        /// Holds success notices as well as errors; derived classes write both kinds of text into
        /// it.
        /// </summary>
        public string ErrorMessage { get => errorMessage; set => this.RaiseAndSetIfChanged(ref errorMessage, value); }
        #endregion

        #region Constructor
        public LoginViewModel()
        {
            // Both helpers are private, so the same-named methods in derived classes do not
            // replace them. Each version runs, this one first, because the base constructor runs
            // before the derived one.
            InitializeProperties();
            AddValidationRules();
        }
        #endregion

        public bool IsEmailFieldValid()
        {
            // Checks the email against the two rules added in AddValidationRules. An empty address
            // fails the not-empty rule and a malformed one fails the email-format rule, and both
            // report the same message.
            return Email.Validate();
        }

        private void InitializeProperties()
        {
            Email = new ValidatableObject<string>();
        }

        private void AddValidationRules()
        {
            Email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorEmail });
            Email.Validations.Add(new IsValidEmailRule<string> { ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorEmail });
        }

        protected string GetLoginErrorMessage(Common.Enumerators.User.EUserLoginStatus userLoginStatus)
        {
            // Unknown, and any status without a case of its own, falls through to the generic
            // unknown-error text.
            switch (userLoginStatus)
            {
                case Common.Enumerators.User.EUserLoginStatus.Disabled:
                    return Common.Constants.Language.Current.MessageValidationErrorUserDisabled;

                case Common.Enumerators.User.EUserLoginStatus.NotConfirmed:
                    return Common.Constants.Language.Current.MessageValidationErrorUserRegisteredButNotConfirmed;

                case Common.Enumerators.User.EUserLoginStatus.NotFound:
                    return Common.Constants.Language.Current.MessageValidationErrorUserNotFound;

                case Common.Enumerators.User.EUserLoginStatus.WrongPassword:
                    return Common.Constants.Language.Current.MessageValidationErrorWrongPassword;

                case Common.Enumerators.User.EUserLoginStatus.Unknown:
                default:
                    return Common.Constants.Language.Current.MessageValidationErrorUnknown;
            }
        }

        protected string GetRegistrationErrorMessage(Common.Enumerators.User.EUserRegistrationStatus userRegistrationStatus)
        {
            // A rejected registration password maps to the wrong-password text. An invalid address
            // maps to the same message the email field's rules use.
            switch (userRegistrationStatus)
            {
                case Common.Enumerators.User.EUserRegistrationStatus.AlreadyRegistered:
                    return Common.Constants.Language.Current.MessageValidationErrorAlreadyRegistered;

                case Common.Enumerators.User.EUserRegistrationStatus.EmailAddressInvalid:
                    return Common.Constants.Language.Current.MessageValidationErrorEmail;

                case Common.Enumerators.User.EUserRegistrationStatus.NameInvalid:
                    return Common.Constants.Language.Current.MessageValidationErrorInvalidName;

                case Common.Enumerators.User.EUserRegistrationStatus.PasswordInvalid:
                    return Common.Constants.Language.Current.MessageValidationErrorWrongPassword;

                case Common.Enumerators.User.EUserRegistrationStatus.Unknown:
                default:
                    return Common.Constants.Language.Current.MessageValidationErrorUnknown;
            }
        }

        protected string GetUserChangeErrorMessage(Common.Enumerators.User.EUserChangeStatus userChangeStatus)
        {
            // Error and Unknown both give the generic text. Success has no case, so the callers
            // here check for it before calling.
            switch (userChangeStatus)
            {
                case Common.Enumerators.User.EUserChangeStatus.EmailAddressInvalid:
                    return Common.Constants.Language.Current.MessageValidationErrorEmail;

                case Common.Enumerators.User.EUserChangeStatus.PasswordInvalid:
                    return Common.Constants.Language.Current.MessageValidationErrorWrongPassword;

                case Common.Enumerators.User.EUserChangeStatus.RequestNotFound:
                    return Common.Constants.Language.Current.MessageValidationErrorRequestNotFound;

                case Common.Enumerators.User.EUserChangeStatus.Error:
                    return Common.Constants.Language.Current.MessageValidationErrorUnknown;

                case Common.Enumerators.User.EUserChangeStatus.Unknown:
                default:
                    return Common.Constants.Language.Current.MessageValidationErrorUnknown;
            }
        }
    }
}
