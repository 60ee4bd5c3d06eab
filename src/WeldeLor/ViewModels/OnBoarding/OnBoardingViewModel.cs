/*
 * Handles the login, register and skip choices on the onboarding screen. Login and register each
 * pop the onboarding page when the stack is deep enough, then check the login state. A logged-out
 * user gets a new AuthenticationPage plus an AuthenticationPageRequestArgs message over the
 * ReactiveUI message bus. A logged-in user goes through the skip path, which is the shared
 * back-button helper.
 */
using System;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models.General;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.Services;
using WeldeLor.Views.Authentication;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.OnBoarding
{
    [Preserve(AllMembers = true)]
    public class OnBoardingViewModel : ReactiveViewModelBase
    {
        private readonly IAuthorizationService authorizationService;

        public AsyncCommand LoginCommand { get; set; }
        public AsyncCommand RegisterCommand { get; set; }
        public AsyncCommand SkipCommand { get; set; }

        public OnBoardingViewModel()
        {
            // Throws at construction when the locator yields no service, rather than failing later
            // inside a command.
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService));

            LoginCommand = new AsyncCommand(LoginAsync);
            RegisterCommand = new AsyncCommand(RegisterAsync);
            SkipCommand = new AsyncCommand(SkipAsync);
        }

        private async Task OpenLoginPage()
        {
            await Application.Current.MainPage.Navigation.PopAsync();

            // The page has already been popped before this check, so both outcomes start from the
            // stack below the onboarding page.
            if (!await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                // The login path sends the value 1 here, while the registration path sends 0;
                // otherwise the two flows are the same.
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(1));
            }
            else
            {
                await SkipAsync();
            }
        }

        private async Task OpenRegistrationPage()
        {
            await Application.Current.MainPage.Navigation.PopAsync();

            if (!await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(0));
            }
            else
            {
                await SkipAsync();
            }
        }

        private async Task RegisterAsync()
        {
            // UWP requires more than one page on the navigation stack and other platforms at least
            // one. When the count is too small, the command returns without navigating.
            if (Device.RuntimePlatform == Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
            {
                await OpenRegistrationPage();
            }
            else if (Device.RuntimePlatform != Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                await OpenRegistrationPage();
            }
        }

        private async Task LoginAsync()
        {
            if (Device.RuntimePlatform == Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
            {
                await OpenLoginPage();
            }
            else if (Device.RuntimePlatform != Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                await OpenLoginPage();
            }
        }

        private async Task SkipAsync()
            => await NavigationHelper.BackButtonClickedAsync(this);
    }
}
