/*
 * Hosts the authentication screen and switches among four sub-page view models: registration,
 * login, forgot password and profile. A page index can arrive through the SelectedPageIndex setter
 * or as an AuthenticationPageRequestArgs message on the ReactiveUI MessageBus, and both routes go
 * through SetPage. The sub-page view models send these messages, with 1 for login and 2 for forgot
 * password. SetPage builds a fresh view model for the chosen page and sets the visibility flags
 * the view binds to. The bus subscription is opened in the constructor and held until Dispose.
 */
using Common.Helpers;
using Common.Models.General;
using WeldeLor.Constants;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Interfaces.Validators;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using Xamarin.CommunityToolkit.ObjectModel;
using WeldeLor.Helpers;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.Authentication
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class AuthenticationViewModel : ReactiveViewModelBase
    {
        #region Properties
        public Thickness? AuthenticationPageMargin
        {
            get
            {
                // On Android the top margin is a plain 10 units. On other platforms
                // UIGlobal.StatusBarHeight is used as the top margin, so the content sits below
                // the status bar. A new value is built on every read.
                return new Thickness(10, (Device.RuntimePlatform == "Android" ? 10 : UIGlobal.StatusBarHeight), 10, 10);
            }
        }

        private IDisposable pageSelectionSubscription = null!;
        private IAsyncCommand backButtonCommand = null!;

        /// <summary>
        /// -1 means no page has been chosen yet, so the first SetPage call with any index from 0 to
        /// 3 counts as a change and builds that page.
        /// </summary>
        private int selectedPageIndex = -1;

        private RegistrationPageViewModel registrationPageInstance = null!;
        private LoginPageViewModel loginPageInstance = null!;
        private ForgotPasswordViewModel forgotPasswordPageInstance = null!;
        private ProfilePageViewModel profilePage = null!;

        private bool isRegistrationVisible;
        private bool isLoginVisible;
        private bool isForgotPasswordVisible;
        private bool isProfileVisible;
        #endregion

        #region Accessors
        public bool IsRegistrationVisible { get => isRegistrationVisible; set => this.RaiseAndSetIfChanged(ref isRegistrationVisible, value); }
        public bool IsLoginVisible { get => isLoginVisible; set => this.RaiseAndSetIfChanged(ref isLoginVisible, value); }
        public bool IsForgotPasswordVisible { get => isForgotPasswordVisible; set => this.RaiseAndSetIfChanged(ref isForgotPasswordVisible, value); }
        public bool IsProfileVisible { get => isProfileVisible; set => this.RaiseAndSetIfChanged(ref isProfileVisible, value); }
        /// <summary>
        /// The setter goes through SetPage, so binding a new index both swaps the page view model
        /// and raises the change notification.
        /// </summary>
        public int SelectedPageIndex { get => selectedPageIndex; set => SetPage(value); }
        public RegistrationPageViewModel RegistrationPageInstance { get => registrationPageInstance; set => this.RaiseAndSetIfChanged(ref registrationPageInstance, value); }
        public LoginPageViewModel LoginPageInstance { get => loginPageInstance; set => this.RaiseAndSetIfChanged(ref loginPageInstance, value); }
        public ForgotPasswordViewModel ForgotPasswordPageInstance { get => forgotPasswordPageInstance; set => this.RaiseAndSetIfChanged(ref forgotPasswordPageInstance, value); }
        public ProfilePageViewModel ProfilePageInstance { get => profilePage; set => this.RaiseAndSetIfChanged(ref profilePage, value); }
        /// <summary>
        /// Closes the authentication page the way every back button does; the page's view model is disposed.
        /// </summary>
        public IAsyncCommand BackButtonCommand => backButtonCommand ??= new AsyncCommand(() => this.BackButtonClickedAsync());
        #endregion

        /// <summary>
        /// This subscription lets any part of the app pick the page by sending a message. It stays
        /// active until Dispose.
        /// </summary>
        public AuthenticationViewModel()
        {
            // Check in every context, which is the selected authentication page. For example: From the mini player, the user tapped on login button
            pageSelectionSubscription = MessageBus.Current
                .Listen<AuthenticationPageRequestArgs>()
                .Subscribe(x =>
                {
                    SetPage(x.RequestedPage);
                });
        }

        public void SetPage(int pageIndex)
        {
            // Repeating the current index skips the rebuild, so the existing page view model and
            // whatever it holds are kept.
            if (selectedPageIndex != pageIndex)
            {
                // Each case creates a new view model that replaces the previous instance of that
                // page. The instances of the other pages are left as they were.
                switch (pageIndex)
                {
                    case 0:
                        {
                            RegistrationPageInstance = new RegistrationPageViewModel();

                            // Index 0 and index 1 set the same flags: registration and login both
                            // visible, forgot password and profile hidden.
                            IsLoginVisible = IsRegistrationVisible = true;
                            IsForgotPasswordVisible = IsProfileVisible = false;

                            break;
                        }
                    case 1:
                        {
                            LoginPageInstance = new LoginPageViewModel();

                            IsLoginVisible = IsRegistrationVisible = true;
                            IsForgotPasswordVisible = IsProfileVisible = false;

                            break;
                        }
                    case 2:
                        {
                            ForgotPasswordPageInstance = new ForgotPasswordViewModel();

                            // The forgot-password page is shown together with the registration
                            // flag, while login and profile are hidden.
                            IsForgotPasswordVisible = IsRegistrationVisible = true;
                            IsLoginVisible = IsProfileVisible = false;

                            break;
                        }
                    case 3:
                        {
                            ProfilePageInstance = new ProfilePageViewModel();

                            IsProfileVisible = true;
                            IsRegistrationVisible = IsLoginVisible = IsForgotPasswordVisible = false;

                            break;
                        }
                    // An index outside 0 to 3 changes no view model or flag, but it is still
                    // stored as the selected index below.
                    default:
                        break;
                }
            }

            // This runs whether or not the switch did anything. RaiseAndSetIfChanged stores the
            // value and raises the notification only when it differs.
            this.RaiseAndSetIfChanged(ref selectedPageIndex, pageIndex, nameof(SelectedPageIndex));
        }

        public override void Dispose()
        {
            // Stops listening to page requests before the base cleanup, so later messages no
            // longer reach this instance.
            pageSelectionSubscription.Dispose();

            base.Dispose();
        }
    }
}
