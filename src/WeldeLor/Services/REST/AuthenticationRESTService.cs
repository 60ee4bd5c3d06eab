/*
 * Exposes login, registration, password reset, profile read and update, and account deletion as
 * thin calls to the injected REST service. Each method posts to one route under
 * ConstantsSystem.serverRESTUri through the three-type PostAsync overload, which makes a single
 * attempt and returns a tuple. On a success status the first item holds the parsed body and the
 * error is default. On any other status the first item is default and the error item holds the
 * parsed body.
 */
using Common.Enumerators.User;
using Common.Models.General.Authentication;
using Common.ViewModels.General;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.General.Authentication;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services.REST
{
    /// <summary>
    /// Preserve with AllMembers keeps every member of the type from being removed by the Xamarin
    /// linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AuthenticationRESTService : IAuthenticationRESTService
    {
        /// <summary>
        /// Injected client shared by all methods, so its default headers, such as the bearer token,
        /// go with every call made here.
        /// </summary>
        public readonly IRestService restService;

        public AuthenticationRESTService(IRestService restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// There is no retry. A network failure or a cancellation during the request is reported to
        /// App Center and rethrown to the caller. A source already cancelled before sending yields
        /// a tuple with both items default.
        /// </summary>
        public async Task<(AuthenticationData authenticationData, ErrorResponse<EUserLoginStatus> errorResponse)> PostLoginAsync(LoginModel request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<LoginModel, AuthenticationData, ErrorResponse<EUserLoginStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.PostAuthenticationLogin, request, cancellationTokenSource);
        }

        /// <summary>
        /// The success body is deserialized straight into the EUserRegistrationStatus enum, not
        /// into an object.
        /// </summary>
        public async Task<(EUserRegistrationStatus status, ErrorResponse<EUserRegistrationStatus> errorResponse)> RegisterAsync(UserViewModel request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<UserViewModel, EUserRegistrationStatus, ErrorResponse<EUserRegistrationStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.PostAuthenticationRegister, request, cancellationTokenSource);
        }

        public async Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostRequestNewPasswordAsync(RequestNewPasswordModel request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<RequestNewPasswordModel, EUserChangeStatus, ErrorResponse<EUserChangeStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.PostAuthenticationRequestNewPassword, request, cancellationTokenSource);
        }

        /// <summary>
        /// Sends a POST with no body, so nothing user-specific goes with it beyond the client's
        /// default headers. A failed status is parsed into ErrorResponse&lt;EUserChangeStatus&gt;.
        /// </summary>
        public async Task<(UserViewModel user, ErrorResponse<EUserChangeStatus> errorResponse)> PostGetUserAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<object, UserViewModel, ErrorResponse<EUserChangeStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.GetAuthenticationUser, null, cancellationTokenSource);
        }

        public async Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostUpdateDataAsync(UserBasicViewModel request, CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<UserBasicViewModel, EUserChangeStatus, ErrorResponse<EUserChangeStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.PostAuthenticationUpdateData, request, cancellationTokenSource);
        }

        /// <summary>
        /// Also sends no body and relies on the same default headers as PostGetUserAsync.
        /// </summary>
        public async Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostRequestDeleteUserAsync(CancellationTokenSource cancellationTokenSource = null)
        {
            return await restService.PostAsync<object, EUserChangeStatus, ErrorResponse<EUserChangeStatus>>(ConstantsSystem.serverRESTUri, RESTConstants.PostAuthenticationRequestDeleteUser, null, cancellationTokenSource);
        }
    }
}
