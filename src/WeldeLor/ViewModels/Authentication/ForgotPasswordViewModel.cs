/*
 * Lets the user ask for a password-renewal email, reusing the email field, its rules and the
 * status-to-text mapping from LoginViewModel. SendCommand validates the email, calls the
 * authorization service and reports the outcome through ErrorMessage. LoginCommand asks the
 * authentication host to switch to the login page.
 */
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.Services;
using Common.Constants;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace WeldeLor.ViewModels.Authentication
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ForgotPasswordViewModel : LoginViewModel
    {
        #region Fields
        private readonly IAuthorizationService authorizationService;
        #endregion

        #region Properties
        public AsyncCommand SendCommand { get; set; }
        public AsyncCommand LoginCommand { get; set; }
        #endregion

        public ForgotPasswordViewModel()
        {
            // A failed resolution throws during construction, so neither command can run without
            // the service.
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService));

            SendCommand = new AsyncCommand(SendClickedAsync);
            LoginCommand = new AsyncCommand(LoginClickedAsync);
        }

        private async Task SendClickedAsync()
        {
            // An invalid email sends no request and leaves ErrorMessage as it was.
            if (IsEmailFieldValid())
            {
                try
                {
                    var result = await authorizationService.RequestNewPasswordAsync(Email.Value);

                    if (result == Common.Enumerators.User.EUserChangeStatus.Success)
                    {
                        // ErrorMessage carries the success notice as well, and the email field is
                        // emptied after a successful request.
                        ErrorMessage = Language.Current.MessageValidationInfoRenewalEmailSent;
                        Email.Value = string.Empty;
                    }
                    else
                        ErrorMessage = GetUserChangeErrorMessage(result);
                }
                catch (Exception e)
                {
                    // The failure is reported to App Center Crashes with a message and the method
                    // name, and the user sees the generic unknown-error text.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string> { { "Message", "Error when trying to request renew password" }, { "ForgotPasswordViewModel", nameof(SendClickedAsync) } });
                    ErrorMessage = Language.Current.MessageValidationErrorUnknown;
                }
            }
        }

        private Task LoginClickedAsync()
        {
            // Index 1 selects the login page in AuthenticationViewModel.SetPage.
            MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(1));

            return Task.CompletedTask;
        }
    }
}
