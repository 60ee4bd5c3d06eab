using System;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.ViewModels.General;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Login state of the user. The callbacks run when a login succeeds or stored user data is
    /// cleared.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IAuthorizationService
    {
        Func<Task>? OnUserLoggedInAsync { get; set; }

        Func<Task>? OnUserLoggedOutAsync { get; set; }

        Task<EUserLoginStatus> LoginAsync(string? emailAddress, string? password);

        Task<EUserRegistrationStatus> RegisterAsync(UserViewModel user);

        Task<EUserChangeStatus> RequestNewPasswordAsync(string? emailAddress);

        Task<UserViewModel?> GetUserAsync();

        Task<EUserChangeStatus> UpdateDataAsync(UserBasicViewModel? user);

        Task<EUserChangeStatus> RequestDeleteUserAsync();

        Task<(string UserId, string FullName)?> GetUserBasicDataAsync();

        Task<bool> IsLoggedInAsync();

        Task<bool> LogoutAsync();
    }
}
