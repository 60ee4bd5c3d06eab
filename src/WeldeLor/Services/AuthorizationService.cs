/*
 * Handles the app's sign-in state. It sends login, registration, password-reset, profile and
 * deletion requests to the authentication REST service, turns error responses into status enums,
 * and keeps the session token and basic account details in Xamarin.Essentials SecureStorage. A
 * stored token counts only while its stored expiry, read as Unix seconds, is still in the future.
 * GetAccessTokenAsync applies that rule, and each path that changes storage passes its result to
 * the shared REST client. Login and logout await the optional OnUserLoggedInAsync and
 * OnUserLoggedOutAsync callbacks only after the client token has been updated.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.Models.General.Authentication;
using Common.ViewModels.General;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class AuthorizationService : IAuthorizationService
    {
        private readonly IAuthenticationRESTService authenticationRESTService;
        private readonly IRestService restService;
        /// <summary>
        /// One source is shared by every REST call of this service, and nothing in this class
        /// cancels it.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public Func<Task>? OnUserLoggedInAsync { get; set; }

        public Func<Task>? OnUserLoggedOutAsync { get; set; }

        public AuthorizationService(IAuthenticationRESTService authenticationRESTService, IRestService restService)
        {
            this.authenticationRESTService = authenticationRESTService ?? throw new ArgumentNullException(nameof(authenticationRESTService));
            this.restService = restService ?? throw new ArgumentNullException(nameof(restService));
            // Blocks on the stored-token lookup, so the REST client starts with any unexpired
            // saved token, or with null when there is none.
            restService.SetupAccessToken(GetAccessTokenAsync().GetAwaiter().GetResult());
        }

        public async Task<EUserLoginStatus> LoginAsync(string? emailAddress, string? password)
        {
            // Blank credentials raise an exception rather than returning a status, so callers must
            // check their input or catch the exception.
            if (string.IsNullOrWhiteSpace(emailAddress) || string.IsNullOrWhiteSpace(password))
            {
                throw new Exception("Invalid login data.");
            }

            var result = await authenticationRESTService.PostLoginAsync(new LoginModel
            {
                EmailAddress = emailAddress,
                Password = password
            }, cancellationTokenSource);
            // Storing the session goes ahead when there is no error response or when the error
            // response reports Success; the other request methods below follow the same pattern
            // with their own success value.
            if (result.errorResponse != null && result.errorResponse.Status != EUserLoginStatus.Success)
            {
                return result.errorResponse.Status;
            }

            await SecureStorage.SetAsync(WeldeLor.Constants.SettingsKey.AccountToken, result.authenticationData.Token);
            // The expiry is stored as text and read back by GetAccessTokenAsync with long.TryParse
            // as Unix seconds, so a value that does not parse as a whole number makes the token
            // count as absent.
            await SecureStorage.SetAsync(WeldeLor.Constants.SettingsKey.AccountTokenExpirationTime, result.authenticationData.TokenExpirationTime.ToString());
            await SecureStorage.SetAsync(WeldeLor.Constants.SettingsKey.AccountId, result.authenticationData.Id);
            await SecureStorage.SetAsync(WeldeLor.Constants.SettingsKey.AccountFullName, result.authenticationData.FullName);
            await SecureStorage.SetAsync(WeldeLor.Constants.SettingsKey.AccountUserMonogram, result.authenticationData.UserMonogram);

            // Set before the logged-in callback, so that its listeners' requests carry the new token.
            restService.SetupAccessToken(await GetAccessTokenAsync());

            if (OnUserLoggedInAsync != null)
            {
                await OnUserLoggedInAsync.Invoke();
            }

            return EUserLoginStatus.Success;
        }

        public async Task<EUserRegistrationStatus> RegisterAsync(UserViewModel user)
        {
            if (user == null)
            {
                throw new Exception("Invalid login data.");
            }

            var result = await authenticationRESTService.RegisterAsync(user, cancellationTokenSource);
            if (result.errorResponse != null && result.errorResponse.Status != EUserRegistrationStatus.Registered)
            {
                return result.errorResponse.Status;
            }

            // With no error response, or one reporting Registered, the status from the main result
            // is returned instead.
            return result.status;
        }

        public async Task<EUserChangeStatus> RequestNewPasswordAsync(string? emailAddress)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                throw new Exception("Invalid data.");
            }

            var result = await authenticationRESTService.PostRequestNewPasswordAsync(new RequestNewPasswordModel()
            {
                EmailAddress = emailAddress
            }, cancellationTokenSource);
            if (result.errorResponse != null && result.errorResponse.Status != EUserChangeStatus.Success)
            {
                return result.errorResponse.Status;
            }

            return result.status;
        }

        public async Task<UserViewModel?> GetUserAsync()
        {
            var result = await authenticationRESTService.PostGetUserAsync(cancellationTokenSource);
            if (result.errorResponse != null && result.errorResponse.Status != EUserChangeStatus.Success)
            {
                // Any failure status collapses into null, so callers cannot tell which error
                // occurred.
                return null;
            }

            return result.user;
        }

        public async Task<EUserChangeStatus> UpdateDataAsync(Common.ViewModels.General.UserBasicViewModel? user)
        {
            if (user == null)
            {
                throw new Exception("Invalid data.");
            }

            var result = await authenticationRESTService.PostUpdateDataAsync(user, cancellationTokenSource);
            if (result.errorResponse != null && result.errorResponse.Status != EUserChangeStatus.Success)
            {
                return result.errorResponse.Status;
            }

            return result.status;
        }

        public async Task<EUserChangeStatus> RequestDeleteUserAsync()
        {
            var result = await authenticationRESTService.PostRequestDeleteUserAsync(cancellationTokenSource);
            if (result.errorResponse != null && result.errorResponse.Status != EUserChangeStatus.Success)
            {
                return result.errorResponse.Status;
            }

            // Local session data is cleared only after the server accepts the deletion; an error
            // status returns early and leaves the user logged in.
            await LogoutAsync();
            return result.status;
        }

        /// <summary>
        /// Returns user ID and full name if user is logged in.
        /// </summary>
        /// <returns>(UserID, FullName)</returns>
        public async Task<(string UserId, string FullName)?> GetUserBasicDataAsync()
        {
            // When no unexpired token is stored, default makes the nullable tuple null. Inside a
            // returned tuple either value can still be null if its key was never written.
            if (await IsLoggedInAsync())
            {
                var userId = await SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountId);
                var userFullName = await SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountFullName);
                return (userId, userFullName);
            }

            return default;
        }

        /// <summary>
        /// Returns true if user is still logged in, otherwise returns false.
        /// </summary>
        public async Task<bool> IsLoggedInAsync()
        {
            // The check is purely local: it reads storage and never asks the server.
            return !string.IsNullOrEmpty(await GetAccessTokenAsync());
        }

        private static async Task<string?> GetAccessTokenAsync()
        {
            var token = await SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountToken);
            var expirationTimeData = await SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountTokenExpirationTime);
            // All four conditions must hold: a token, an expiry, an expiry that parses, and an
            // expiry later than now. For example, an expiry one second in the past yields null
            // even though the token string is still stored.
            if (!string.IsNullOrWhiteSpace(token) && !string.IsNullOrWhiteSpace(expirationTimeData) && long.TryParse(expirationTimeData, out long data) && DateTimeOffset.FromUnixTimeSeconds(data) > DateTimeOffset.Now)
            {
                return token;
            }

            return null;
        }

        /// <summary>
        /// Returns true if any user data is available and is invalidated
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            // The non-short-circuit | makes all five Remove calls run, and result is true if at
            // least one key was present and removed.
            var result = SecureStorage.Remove(WeldeLor.Constants.SettingsKey.AccountToken) |
                         SecureStorage.Remove(WeldeLor.Constants.SettingsKey.AccountTokenExpirationTime) |
                         SecureStorage.Remove(WeldeLor.Constants.SettingsKey.AccountId) |
                         SecureStorage.Remove(WeldeLor.Constants.SettingsKey.AccountFullName) | 
                         SecureStorage.Remove(WeldeLor.Constants.SettingsKey.AccountUserMonogram);

            // Re-reads storage after clearing, which yields null and drops the token from the REST
            // client before the listeners reload.
            restService.SetupAccessToken(await GetAccessTokenAsync());

            // Listeners are notified only when something was actually removed, so a second logout
            // in a row does not fire the callback again.
            if (result && OnUserLoggedOutAsync != null)
            {
                await OnUserLoggedOutAsync.Invoke();
            }

            return result;
        }
    }
}
