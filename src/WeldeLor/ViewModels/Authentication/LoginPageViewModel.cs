/*
 * Signs the user in with an email and a password. The email field and its rules come from
 * LoginViewModel's constructor, which runs first; this class then adds the password field with a
 * not-empty rule. LoginCommand validates both fields, calls the authorization service and leaves
 * the page on success. ForgotPasswordCommand asks the authentication host for the forgot-password
 * page, and SkipCommand leaves without signing in.
 */
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;

namespace WeldeLor.ViewModels.Authentication
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class LoginPageViewModel : LoginViewModel
    {
        #region Fields
        private readonly IAuthorizationService authorizationService;

        private ValidatableObject<string> password = null!;
        #endregion

        #region Properties
        public ValidatableObject<string> Password { get => password; set => this.RaiseAndSetIfChanged(ref password, value); }

        public AsyncCommand LoginCommand { get; set; }
        public AsyncCommand ForgotPasswordCommand { get; set; }
        public AsyncCommand SkipCommand { get; set; }
        #endregion

        public LoginPageViewModel()
        {
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService));

            // InitializeProperties must run before AddValidationRules, because the rules are added
            // to the Password object it creates.
            InitializeProperties();
            AddValidationRules();

            LoginCommand = new AsyncCommand(LoginClickedAsync);
            ForgotPasswordCommand = new AsyncCommand(ForgotPasswordClickedAsync);
            SkipCommand = new AsyncCommand(SkipAsync);
        }

        public bool AreFieldsValid()
        {
            // Both results are stored in locals before they are combined, so the password is
            // validated even when the email fails. A direct && would skip the password check in
            // that case.
            var emailValid = Email.Validate();
            var passwordValid = Password.Validate();

            return emailValid && passwordValid;
        }

        private void InitializeProperties()
        {
            Password = new ValidatableObject<string>();
        }

        private void AddValidationRules()
        {
            Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorPassword });
        }

        /// <summary>
        /// Gives an authorization query to the server. 
        /// </summary>
        private async Task LoginClickedAsync()
        {
            if (AreFieldsValid())
            {
                try
                {
                    // The returned status is turned into text for ErrorMessage. Only Success
                    // navigates back; any other status keeps the user on the page with the mapped
                    // message.
                    var result = await authorizationService.LoginAsync(Email.Value, Password.Value);

                    ErrorMessage = GetLoginErrorMessage(result);

                    if (result == Common.Enumerators.User.EUserLoginStatus.Success)
                    {
                        await Common.Helpers.NavigationHelper.BackButtonClickedAsync(this);
                    }
                }
                catch (Exception e)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string> { { "Message", "Error when trying to login" }, { "LoginPageViewModel", nameof(LoginClickedAsync) } });
                    ErrorMessage = Common.Constants.Language.Current.MessageValidationErrorUnknown;
                }
            }
        }

        private Task ForgotPasswordClickedAsync()
        {
            // Index 2 selects the forgot-password page in AuthenticationViewModel.SetPage.
            MessageBus.Current.SendMessage(new CustomEventArgs.Requests.AuthenticationPageRequestArgs(2));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Navigates back to the caller page.
        /// </summary>
        private async Task SkipAsync()
        {
            await Common.Helpers.NavigationHelper.BackButtonClickedAsync(this);
        }
    }
}
