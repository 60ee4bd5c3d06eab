/*
 * Contract of the account REST calls. Each method returns a tuple of a result and an ErrorResponse
 * typed by that call's status enum, and each takes an optional CancellationTokenSource as its last
 * parameter to cancel the request.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.Models.General.Authentication;
using Common.ViewModels.General;
using WeldeLor.Models.General.Authentication;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services.REST
{
    /// <summary>
    /// Account calls. Each answer fills either the result or the server's error response.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IAuthenticationRESTService
    {
        /// <summary>
        /// Login is the only call here whose success value is AuthenticationData rather than a
        /// status or a user, while its error still carries an EUserLoginStatus.
        /// </summary>
        Task<(AuthenticationData authenticationData, ErrorResponse<EUserLoginStatus> errorResponse)> PostLoginAsync(LoginModel request, CancellationTokenSource cancellationTokenSource = null);

        Task<(EUserRegistrationStatus status, ErrorResponse<EUserRegistrationStatus> errorResponse)> RegisterAsync(UserViewModel request, CancellationTokenSource cancellationTokenSource = null);

        Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostRequestNewPasswordAsync(RequestNewPasswordModel request, CancellationTokenSource cancellationTokenSource = null);

        /// <summary>
        /// Takes no request model, only the optional token source, as the delete request below
        /// does.
        /// </summary>
        Task<(UserViewModel user, ErrorResponse<EUserChangeStatus> errorResponse)> PostGetUserAsync(CancellationTokenSource cancellationTokenSource = null);

        Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostUpdateDataAsync(UserBasicViewModel request, CancellationTokenSource cancellationTokenSource = null);

        Task<(EUserChangeStatus status, ErrorResponse<EUserChangeStatus> errorResponse)> PostRequestDeleteUserAsync(CancellationTokenSource cancellationTokenSource = null);
    }
}
