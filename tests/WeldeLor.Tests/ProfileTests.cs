/*
 * UI tests for the profile form opened from the settings tab. Each test registers a fresh user
 * through the app's authorization service, logs in and opens the form. It then checks the form's
 * effects on the server's store and on the app's login state. NewUserOnSettings runs first and
 * returns the settings view model that OpenProfile and the later logout use.
 */
using System;
using System.Linq;
using System.Net.Http;
using Common.ViewModels.General;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Authentication;
using WeldeLor.ViewModels.Settings;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.Settings;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The profile opened from the settings page, saved, logged out of and deleted.</summary>
    [Collection("app")]
    public class ProfileTests
    {
        readonly Station station;

        public ProfileTests(Station station) => this.station = station;

        /// <summary>
        /// Resolved from the app's service locator on every access.
        /// </summary>
        static IAuthorizationService Auth => ViewModelLocator.ResolveService<IAuthorizationService>();

        /// <summary>A new user, registered and logged in through the app's service; the start page's settings tab open.</summary>
        SettingsPageViewModel NewUserOnSettings(out string email)
        {
            Station.LogOut();
            var start = station.StartOnStartPage();
            // Eight hex digits of a new Guid give each test its own address, so earlier
            // registrations do not clash with it.
            email = "jb" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            // Wait blocks until the registration is done, before the login uses the new account.
            Auth.RegisterAsync(new UserViewModel { EmailAddress = email, Password = "Secret123", FirstName = "Jakab", LastName = "Bodnar", Country = "HU", Address = "Fo utca 1" }).Wait();
            Station.LogIn(email, "Secret123");
            Station.OpenTab(start, ENavigationPage.Settings);
            var settings = Station.Find<SettingsPage>(Station.Shown(Application.Current));
            // The settings page is used only once it shows the user as logged in.
            Station.WaitFor(() => (settings.BindingContext as SettingsPageViewModel)?.IsUserLoggedIn == true, "the settings page");
            return (SettingsPageViewModel)settings.BindingContext;
        }

        static ProfilePageViewModel OpenProfile(SettingsPageViewModel settings)
        {
            Station.Execute(settings.EditProfileCommand);
            // The edit command shows the authentication page, which holds the profile form.
            Station.WaitFor(() => Station.Shown(Application.Current) is AuthenticationPage, "the authentication page");
            var view = Station.Find<ProfilePage>(Station.Shown(Application.Current));
            // The form is used only once its binding context is a ProfilePageViewModel.
            Station.WaitFor(() => view.BindingContext is ProfilePageViewModel, "the profile form");
            return (ProfilePageViewModel)view.BindingContext;
        }

        [Fact]
        public void ProfileIsShownSavedOnTheServerAndLogoutClearsTheToken()
        {
            var settings = NewUserOnSettings(out var email);
            var profile = OpenProfile(settings);
            // The values checked below are the ones given at registration.
            Station.WaitFor(() => profile.IsLoaded, "the user's data");
            Assert.Equal(("Jakab", "Bodnar", "Fo utca 1"), (profile.FirstName.Value, profile.LastName.Value, profile.Address.Value));
            var page = Station.Find<ProfilePage>(Station.Shown(Application.Current));
            // The profile form has no email entry.
            Assert.Null(Station.Find<WeldeLor.Views.General.EmailEntry>(page));
            // Only a new first name and a new address are passed; the nulls fill the positions of
            // the other fields.
            AccountTests.Type(page, "Jakob", null, null, null, "Kossuth ter 2");
            Station.Execute(profile.SaveCommand);
            // A successful save puts the success text into ErrorMessage.
            Station.WaitFor(() => profile.ErrorMessage == Common.Constants.Language.Current.MessageValidationInfoSuccessfullyChanged, "the save");
            var store = station.Server.Services.GetService(typeof(ApiServer.Store)) as ApiServer.Store;
            var user = store.UserByEmail(email);
            // The server's full name joins the new first name with the unchanged last name.
            Assert.Equal("Jakob Bodnar", user.FullName);
            Assert.Equal("Kossuth ter 2", user.Data["Address"].ToString());
            Station.WaitFor(() => Station.Shown(Application.Current) is WeldeLor.Views.StartPage, "the way back after the save");

                Station.Execute(settings.LogoutCommand);
            Station.WaitFor(() => !settings.IsUserLoggedIn, "the logout");
            // Logging out removes the account token from secure storage.
            Assert.Null(Xamarin.Essentials.SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountToken).Result);
            Assert.False(Auth.IsLoggedInAsync().Result);
        }

        [Fact]
        public void MismatchedOrWeakPasswordsAreRefusedAndARejectedTokenLogsOut()
        {
            var language = Common.Constants.Language.Current;
            var settings = NewUserOnSettings(out var email);
            var profile = OpenProfile(settings);
            Station.WaitFor(() => profile.IsLoaded, "the user's data");
            var page = Station.Find<ProfilePage>(Station.Shown(Application.Current));
            // Each case holds two password entries, which entry's first error is checked and the
            // expected text: a mismatch is reported on the second entry, a weak password on the
            // first.
            foreach (var (first, second, field, message) in new[] { ("Secret456", "Secret457", 2, language.MessageValidationErrorPasswordNotMatch), ("weak", "weak", 1, language.MessageValidationErrorPassword) })
            {
                AccountTests.Type(page, null, null, null, null, null, first, second);
                Station.Execute(profile.SaveCommand);
                Assert.Equal(message, (field == 1 ? profile.Password.Item1 : profile.Password.Item2).Errors.First());
            }
            // Refused passwords set only field errors and no message for the form.
            Assert.Null(profile.ErrorMessage);
            Station.LogIn(email, "Secret123");

            // The server forgets the session: the next profile load is refused with 401 and the app logs out.
            var store = station.Server.Services.GetService(typeof(ApiServer.Store)) as ApiServer.Store;
            // Clearing every token on the server leaves the app's stored token unknown to it.
            lock (store.Gate) store.Tokens.Clear();
            OpenProfile(settings);
            Station.WaitFor(() => !Auth.IsLoggedInAsync().Result, "the logout after the refused token");
        }

        [Fact]
        public void DeleteAccountIsRequestedAndDoneWithTheMailedCode()
        {
            var settings = NewUserOnSettings(out var email);
            var profile = OpenProfile(settings);
                // Asking for deletion logs the app out and leads back to the start page.
                Station.Execute(profile.DeleteAccountCommand);
            Station.WaitFor(() => profile.ErrorMessage == Common.Constants.Language.Current.MessageValidationInfoSuccessfullySentDeletionRequest, "the deletion request");
            Assert.False(Auth.IsLoggedInAsync().Result);
            Station.WaitFor(() => Station.Shown(Application.Current) is WeldeLor.Views.StartPage, "the way back after the request");
            // The code mailed to the address, read through AccountTests.Mailed, is what completes
            // the deletion.
            var code = AccountTests.Mailed(station, email).Result;
            // The deletion is confirmed by posting the address and the code as JSON directly to
            // the server's endpoint, outside the app.
            var answer = new HttpClient().PostAsync(station.Url + "/" + WeldeLor.Constants.RESTConstants.PostAuthenticationDeleteUser,
                new StringContent($"{{\"EmailAddress\":\"{email}\",\"Code\":\"{code}\"}}", System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.True(answer.IsSuccessStatusCode);
            // After the deletion, a login finds no such user.
            Assert.Equal(Common.Enumerators.User.EUserLoginStatus.NotFound, Auth.LoginAsync(email, "Secret123").Result);
        }
    }
}
