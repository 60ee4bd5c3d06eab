/*
 * Drives the login, registration and forgotten-password forms of AuthenticationPage end to end
 * against the server of the shared Station fixture. Each test logs out first, then reaches the
 * page either through a stored startup count of 3 or through a settings-page button
 * (OpenAuthentication). It fills the Material text fields by their order in the logical tree
 * (Type), runs the forms' commands and waits for the view model or the shown page to change. The
 * code for a new password is read back from the server's outbox endpoint (Mailed).
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Authentication;
using WeldeLor.ViewModels.Settings;
using WeldeLor.Views;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.Settings;
using XF.Material.Forms.UI;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>Logging in, signing up and asking for a new password on AuthenticationPage.</summary>
    [Collection("app")]
    public class AccountTests
    {
        readonly Station station;

        public AccountTests(Station station) => this.station = station;

        /// <summary>Opens AuthenticationPage as the settings page's login or registration button does, logged out.</summary>
        static AuthenticationPage OpenAuthentication(Station station, System.Func<SettingsPageViewModel, System.Windows.Input.ICommand> button)
        {
            // Logging out first means the test starts without a stored session, whatever an
            // earlier test in the collection left behind.
            Station.LogOut();
            var start = station.StartOnStartPage();
            Station.OpenTab(start, ENavigationPage.Settings);
            var settings = Station.Find<SettingsPage>(Station.Shown(Application.Current));
            // The view model can arrive after the page is found, so the test waits for it before
            // the cast.
            Station.WaitFor(() => settings.BindingContext is SettingsPageViewModel, "the settings page");
            // The caller chooses the button, for example s => s.LoginCommand or s =>
            // s.RegisterCommand.
            Station.Execute(button((SettingsPageViewModel)settings.BindingContext));
            Station.WaitFor(() => Station.Shown(Application.Current) is AuthenticationPage, "the authentication page");
            return (AuthenticationPage)Station.Shown(Application.Current);
        }

        /// <summary>Types into the view's text fields in their order on the page.</summary>
        internal static void Type(Element view, params string[] texts) => Station.OnMain(() =>
        {
            var fields = new List<MaterialTextField>();
            // Walk collects fields depth first through the logical children, so index 0 is the
            // first field on the page; on the login form that is the e-mail box and index 1 is the
            // password.
            void Walk(Element e) { if (e is MaterialTextField f) fields.Add(f); foreach (var c in ((IElementController)e).LogicalChildren) Walk(c); }
            Walk(view);
            // A null text leaves its field unchanged, so Type(form, null, "Secret123") sets only
            // the second field; passing more texts than there are fields makes fields[i] throw.
            for (var i = 0; i < texts.Length; i++) if (texts[i] != null) fields[i].Text = texts[i];
            return true;
        });

        static LoginPageViewModel LoginForm(Page page)
        {
            var login = Station.Find<LoginPage>(page);
            Station.WaitFor(() => login.BindingContext is LoginPageViewModel, "the login form");
            return (LoginPageViewModel)login.BindingContext;
        }

        /// <summary>
        /// Parses the outbox for the address as a JSON array and returns the Code of its last
        /// entry, so the newest mail is used when several were sent; an empty outbox makes Last
        /// throw.
        /// </summary>
        internal static async System.Threading.Tasks.Task<string> Mailed(Station station, string email) =>
            System.Text.Json.Nodes.JsonNode.Parse(await new System.Net.Http.HttpClient().GetStringAsync(station.Url + "/_stub/outbox?email=" + email)).AsArray().Last()["Code"].ToString();

        [Fact]
        public void RegisteredUserLogsInFromTheAuthenticationPageOfEveryThirdStart()
        {
            Station.LogOut();
            // With the startup count at 3, Start is expected to open AuthenticationPage directly,
            // and the next line asserts it.
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(WeldeLor.Constants.SettingsKey.StartupCount, 3);
            var page = Assert.IsType<AuthenticationPage>(Station.Shown(station.Start()));
            var vm = LoginForm(page);
            // The first field is the e-mail and the second is the password.
            Type(Station.Find<LoginPage>(page), "demo@example.com", "Demo1234");
            Station.Execute(vm.LoginCommand);
            var auth = ViewModelLocator.ResolveService<IAuthorizationService>();
            Station.WaitFor(() => Station.Shown(Application.Current) is StartPage, "the way back to the start page");
            Assert.True(((StartPageViewModel)Station.Shown(Application.Current).BindingContext).IsLoggedIn);
            // The account token is read back through SecureStorage, so the log-in must have stored
            // it under SettingsKey.AccountToken.
            Assert.False(string.IsNullOrEmpty(Xamarin.Essentials.SecureStorage.GetAsync(WeldeLor.Constants.SettingsKey.AccountToken).Result));
            // The bearer header now names the user to the server.
            Assert.Equal("demo@example.com", auth.GetUserAsync().Result.EmailAddress);
            // The test logs out again so later tests do not start logged in.
            Station.LogOut();
        }

        [Fact]
        public void WrongOrMissingLoginDataIsRefusedWithTheValidatorsMessages()
        {
            var language = Common.Constants.Language.Current;
            var page = OpenAuthentication(station, s => s.LoginCommand);
            var vm = LoginForm(page);
            // With both fields empty, both validators report their own message.
            Station.Execute(vm.LoginCommand);
            Assert.Equal(language.MessageValidationErrorEmail, vm.Email.Errors.First());
            Assert.Equal(language.MessageValidationErrorPassword, vm.Password.Errors.First());
            // An address without @ fails the e-mail check, while "x" passes the login form's
            // password check; the registration form refuses "weak".
            Type(Station.Find<LoginPage>(page), "demo.example.com", "x");
            Station.Execute(vm.LoginCommand);
            Assert.False(vm.Email.IsValid);
            Assert.True(vm.Password.IsValid);
            // A known address with a wrong password and an unknown address each expect their own
            // server message.
            foreach (var (email, message) in new[] { ("demo@example.com", language.MessageValidationErrorWrongPassword), ("nobody@example.com", language.MessageValidationErrorUserNotFound) })
            {
                Type(Station.Find<LoginPage>(page), email, "Wrong1234");
                Station.Execute(vm.LoginCommand);
                // The message comes back from the server asynchronously, so the test polls for it
                // instead of asserting at once.
                Station.WaitFor(() => vm.ErrorMessage == message, message);
            }
            Assert.IsType<AuthenticationPage>(Station.Shown(Application.Current));
            Assert.False(ViewModelLocator.ResolveService<IAuthorizationService>().IsLoggedInAsync().Result);
        }

        [Fact]
        public void NewUserSignsUpAsksForANewPasswordAndLogsInWithIt()
        {
            var language = Common.Constants.Language.Current;
            var email = "jb" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            var page = OpenAuthentication(station, s => s.RegisterCommand);
            var form = Station.Find<RegistrationPage>(page);
            Station.WaitFor(() => form.BindingContext is RegistrationPageViewModel, "the registration form");
            var vm = (RegistrationPageViewModel)form.BindingContext;
            Type(form, email, "weak");
            Station.Execute(vm.ContinueRegistrationCommand);
            // The weak password keeps the form on step 0.
            Assert.Equal(0, vm.RegistrationStep);
            Assert.Equal(language.MessageValidationErrorPassword, vm.Password.Errors.First());
            // Null keeps the e-mail already typed and changes only the password.
            Type(form, null, "Secret123");
            Station.Execute(vm.ContinueRegistrationCommand);
            Assert.Equal(1, vm.RegistrationStep);
            // Signing up with the name fields still empty is refused by the first-name validator.
            Station.Execute(vm.SignUpCommand);
            Assert.Equal(language.MessageValidationErrorInvalidName, vm.FirstName.Errors.First());
            // The e-mail and password fields stay in the logical tree on step 1, so the first
            // name, last name and address are fields 2 to 4.
            Type(form, null, null, "Jakab", "Bodnar", "Fo utca 1");
            Station.Execute(vm.SignUpCommand);
            Station.WaitFor(() => vm.RegistrationStep == 2, "the registration");
            Assert.Equal(language.MessageValidationInfoUserRegistered, vm.ErrorMessage);
            // A second view model, not shown on any page, signs up again with the same address and
            // must be refused as already registered.
            var registered = new RegistrationPageViewModel();
            Station.OnMain(() => { registered.Email.Value = email; registered.Password.Value = "Secret123"; registered.FirstName.Value = "A"; registered.LastName.Value = "B"; registered.Address.Value = "C"; return true; });
            Station.Execute(registered.SignUpCommand);
            Station.WaitFor(() => registered.ErrorMessage == language.MessageValidationErrorAlreadyRegistered, "the second registration refused");

            // On the registration form, LoginCommand switches the authentication page to the login
            // form, whose ForgotPasswordCommand opens the reset form.
            Station.Execute(vm.LoginCommand);
            Station.Execute(LoginForm(page).ForgotPasswordCommand);
            var forgot = Station.Find<ForgotPasswordPage>(page);
            Station.WaitFor(() => forgot.BindingContext is ForgotPasswordViewModel, "the forgotten password form");
            var forgotVm = (ForgotPasswordViewModel)forgot.BindingContext;
            Type(forgot, email);
            Station.Execute(forgotVm.SendCommand);
            Station.WaitFor(() => forgotVm.ErrorMessage == language.MessageValidationInfoRenewalEmailSent, "the new password sent");
            // After sending, the form's e-mail field is emptied.
            Assert.Equal("", Station.Find<MaterialTextField>(forgot).Text);
            // The code from the newest outbox mail serves as the new password for the log-in
            // below.
            var password = Mailed(station, email).Result;
            Station.Execute(forgotVm.LoginCommand);
            var login = LoginForm(page);
            Type(Station.Find<LoginPage>(page), email, password);
            Station.Execute(login.LoginCommand);
            Station.WaitFor(() => ViewModelLocator.ResolveService<IAuthorizationService>().IsLoggedInAsync().Result, "the login with the new password");
            Station.WaitFor(() => Station.Shown(Application.Current) is StartPage, "the way back after the login");
            Station.LogOut();
        }
    }
}
