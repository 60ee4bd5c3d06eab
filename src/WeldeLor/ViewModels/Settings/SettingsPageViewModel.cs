/*
 * Backs the settings page: it tracks whether a user is logged in and their name and email, offers
 * stream quality choices that are saved through the settings service, and sends taps to mail, the
 * browser or the authentication page. The constructor resolves the two services, builds the
 * commands, subscribes to the login and logout events, then starts InitializeAsync without
 * awaiting it. InitializeAsync first sets the user fields from the current login state, then fills
 * the quality list and restores the saved choice, falling back to Normal. The login and logout
 * handlers serve both startup and later events, and the finalizer unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;

using Common.Constants;
using Common.Enumerators.Settings;
using Common.Models.General;
using Common.Types;

using WeldeLor.Constants;
using WeldeLor.CustomEventArgs.Requests;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Views;
using WeldeLor.Views.Authentication;

using ReactiveUI;

using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Settings
{
    /// <summary>
    /// Settings page view model
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SettingsPageViewModel : ReactiveViewModelBase
    {
        private readonly IAuthorizationService authorizationService;
        /// <summary>
        /// Read and written only for the saved stream quality key, in InitializeAsync and the
        /// SelectedStreamQuality setter.
        /// </summary>
        private readonly ISettingsService settingsService;

        /// <summary>
        /// Filled by GetStreamQualityOptions during InitializeAsync; stays null until then, so a
        /// view binding straight after construction sees no items.
        /// </summary>
        private ObservableCollection<StreamQualityOptionViewModel> streamQualityOptions;
        private StreamQualityOptionViewModel selectedStreamQuality;

        private bool isUserLoggedIn;
        private string userFullName;
        private string userEmailAddress;

        public ObservableCollection<StreamQualityOptionViewModel> StreamQualityOptions
        {
            get { return streamQualityOptions; }
            set { this.RaiseAndSetIfChanged(ref streamQualityOptions, value); }
        }

        /// <summary>
        /// Each set both raises change notification and saves the key.
        /// </summary>
        public StreamQualityOptionViewModel SelectedStreamQuality
        {
            get
            {
                return selectedStreamQuality;
            }
            set
            {
                // The warning shows only when switching to HD from another choice, so restoring a
                // saved HD setting during initialization, when the field is still null, stays
                // silent, and so does the same HD that the combo box's two-way binding writes back.
                // The alert is not awaited; the setter continues and saves at once.
                if (value?.Key == EStreamQuality.HD && selectedStreamQuality is not null && selectedStreamQuality != value)
                {
                    DisplayAlertHelper.ShowDisplayAlert(Language.Current.DialogAlert, Language.Current.MessageWarningHighNetworkTraffic, Language.Current.DialogOK).ConfigureAwait(false);
                }

                this.RaiseAndSetIfChanged(ref selectedStreamQuality, value);
                // Saves on every assignment, even when RaiseAndSetIfChanged found no change, and a
                // null value is stored as Normal; restoring a saved SD during InitializeAsync
                // therefore writes SD back to the settings.
                settingsService.TrySetSettings(SettingsKey.SelectedStreamQualityKey, value is not null ? value.Key : EStreamQuality.Normal);
            }
        }

        /// <summary>
        /// Application version
        /// </summary>
        public string ApplicationVersion
        {
            // Built on each read, as the localized label followed by ": version.build"; it raises
            // no change notification.
            get { return $"{Language.Current.SettingsApplicationVersion}: {VersionTracking.CurrentVersion}.{VersionTracking.CurrentBuild}"; }
        }

        /// <summary>
        /// IsUserLoggedIn, UserFullName and UserEmailAddress are set only by OnUserLoggedInAsync
        /// and OnUserLoggedOutAsync.
        /// </summary>
        public bool IsUserLoggedIn
        {
            get { return isUserLoggedIn; }
            set { this.RaiseAndSetIfChanged(ref isUserLoggedIn, value); }
        }

        public string UserFullName
        {
            get { return userFullName; }
            set { this.RaiseAndSetIfChanged(ref userFullName, value); }
        }

        public string UserEmailAddress
        {
            get { return userEmailAddress; }
            set { this.RaiseAndSetIfChanged(ref userEmailAddress, value); }
        }

        /// <summary>
        /// Each synchronous command wraps an async void handler that catches and logs its own
        /// exceptions, because an exception escaping async void cannot be observed by the caller.
        /// </summary>
        public Command FeedbackCommand { get; set; }
        public Command CookiePolicyCommand { get; set; }
        public Command TermsAndConditionsCommand { get; set; }
        public Command PrivacyPolicyCommand { get; set; }
        public Command ContactCommand { get; set; }

        public AsyncCommand EditProfileCommand { get; set; }
        public AsyncCommand RegisterCommand { get; set; }
        public AsyncCommand LoginCommand { get; set; }
        public AsyncCommand LogoutCommand { get; set; }

        public SettingsPageViewModel()
        {
            // Throws ArgumentNullException, named after the interface, when the locator returns no
            // authorization service.
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(IAuthorizationService));
            settingsService = ViewModelLocator.ResolveService<ISettingsService>();

            FeedbackCommand = new(FeedbackClicked);
            TermsAndConditionsCommand = new(TermsAndConditionsClicked);
            PrivacyPolicyCommand = new(PrivacyPolicyClicked);
            CookiePolicyCommand = new(CookiePolicyClicked);
            ContactCommand = new(ContactClicked);

            EditProfileCommand = new(EditProfileClickedAsync);
            RegisterCommand = new(RegisterClickedAsync);
            LoginCommand = new(LoginClickedAsync);
            LogoutCommand = new(LogoutClickedAsync);

            // Subscribed before InitializeAsync starts, so a login or logout raised while
            // initialization runs also reaches these handlers.
            authorizationService.OnUserLoggedInAsync += OnUserLoggedInAsync;
            authorizationService.OnUserLoggedOutAsync += OnUserLoggedOutAsync;

            // Not awaited: the constructor returns before the user fields and stream quality
            // options are set, and exceptions from InitializeAsync are not observed here.
            _ = InitializeAsync().ConfigureAwait(false);
        }

        ~SettingsPageViewModel()
        {
            // Both handlers are detached before Dispose is called.
            authorizationService.OnUserLoggedInAsync -= OnUserLoggedInAsync;
            authorizationService.OnUserLoggedOutAsync -= OnUserLoggedOutAsync;

            Dispose();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private async Task InitializeAsync()
        {
            // Calling the same handlers as the event path gives the same user state at startup as
            // after a login or logout event.
            if (await authorizationService.IsLoggedInAsync())
            {
                await OnUserLoggedInAsync();
            }
            else
            {
                await OnUserLoggedOutAsync();
            }

            // Runs once per instance; because GetStreamQualityOptions appends without clearing, a
            // second call would duplicate every option.
            GetStreamQualityOptions();

            if (settingsService.TryGetSettings(SettingsKey.SelectedStreamQualityKey, out EStreamQuality selectedStreamQualityKey))
            {
                // A stored key that matches no option gives null here, which the Normal fallback
                // below then replaces.
                SelectedStreamQuality = StreamQualityOptions.FirstOrDefault(sq => sq.Key == selectedStreamQualityKey);
            }

            if (SelectedStreamQuality is null)
            {
                // The backing field is still null here, so choosing Normal raises no HD warning;
                // the list comes from every enum value, so Normal is present.
                SelectedStreamQuality = StreamQualityOptions.First(streamQualityOption => streamQualityOption.Key == EStreamQuality.Normal);
            }
        }

        /// <summary>
        /// Adds one option per EStreamQuality value, sorted by the Order of the OrderAttribute on
        /// that value's enum field; a value without that attribute makes First throw
        /// InvalidOperationException.
        /// </summary>
        private void GetStreamQualityOptions()
        {
            if (StreamQualityOptions is null)
            {
                StreamQualityOptions = new();
            }

            typeof(EStreamQuality)
                .GetEnumValues()
                .OfType<EStreamQuality>()
                .OrderBy(streamQuality => typeof(EStreamQuality).GetField(streamQuality.ToString())
                .GetCustomAttributes(typeof(OrderAttribute), false)
                .Cast<OrderAttribute>().First().Order)
                .Select(sq => new StreamQualityOptionViewModel(sq))
                .ToList()
                .ForEach(qo => StreamQualityOptions.Add(qo));
        }

        /// <summary>
        /// Opens a mail draft to the feedback address with a localized subject and an empty body.
        /// </summary>
        private async void FeedbackClicked()
        {
            try
            {
                EmailMessage message = new()
                {
                    Subject = Language.Current.SettingsFeedbackMailSubject,
                    Body = "",
                    To = new List<string> { ConstantsSystem.feedbackEmailAddress }
                };

                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException ex)
            {
                // When the device offers no mail support, the error is logged with the class and
                // method name and the user sees a long alert; any other exception is only logged.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(FeedbackClicked) } });
                DependencyService.Get<IMessageHelper>().ShowLongAlert(Language.Current.MessageWarningNoMailSoftwareInstalled);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(FeedbackClicked) } });
            }
        }

        private async void TermsAndConditionsClicked()
        {
            try
            {
                // A failure to open the browser is only logged to App Center with the class and
                // method name; the user is not told.
                await Browser.OpenAsync(ConstantsSystem.termsAndConditionsUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(TermsAndConditionsClicked) } });
            }
        }

        private async void PrivacyPolicyClicked()
        {
            try
            {
                await Browser.OpenAsync(ConstantsSystem.privacyPolicyUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(PrivacyPolicyClicked) } });
            }
        }

        private async void CookiePolicyClicked()
        {
            try
            {
                await Browser.OpenAsync(ConstantsSystem.cookiePolicyUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(CookiePolicyClicked) } });
            }
        }

        private async void ContactClicked()
        {
            try
            {
                await Browser.OpenAsync(ConstantsSystem.contactUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SettingsPageViewModel), nameof(ContactClicked) } });
            }
        }

        #region Profile commands

        /// <summary>
        /// Does nothing unless a user is logged in; the authentication page is pushed and awaited
        /// before the request message with 3 is sent.
        /// </summary>
        private async Task EditProfileClickedAsync()
        {
            if (await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(3));
            }
        }

        /// <summary>
        /// Register and Login do nothing for a user who is already logged in and differ only in the
        /// number sent with the request.
        /// </summary>
        private async Task RegisterClickedAsync()
        {
            if (!await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(0));
            }
        }

        private async Task LoginClickedAsync()
        {
            if (!await authorizationService.IsLoggedInAsync())
            {
                await Application.Current.MainPage.Navigation.PushAsync(new AuthenticationPage());
                MessageBus.Current.SendMessage(new AuthenticationPageRequestArgs(1));
            }
        }

        private async Task LogoutClickedAsync()
        {
            // The prompt returns true only for Yes; Cancel keeps the session.
            bool isLogouted = await DisplayAlertHelper.ShowDisplayPrompt(Language.Current.AuthenticationUpdateData, Language.Current.AuthenticationLogoutMessage, Language.Current.DialogYes, Language.Current.DialogCancel);
            if (isLogouted)
            {
                // The user fields are not cleared here; OnUserLoggedOutAsync does that when the
                // service raises its logout event.
                await authorizationService.LogoutAsync();
            }
        }

        #endregion

        #region Events

        private async Task OnUserLoggedInAsync()
        {
            // Set before the user data is awaited, so the page shows logged in while the name and
            // email still hold their earlier values.
            IsUserLoggedIn = true;

            (string UserId, string FullName)? userData = await authorizationService.GetUserBasicDataAsync();
            // A null result leaves the previous name and email in place.
            if (userData.HasValue)
            {
                // The email property receives the UserId part of the tuple.
                UserEmailAddress = userData.Value.UserId;
                UserFullName = userData.Value.FullName;
            }
        }

        private async Task OnUserLoggedOutAsync()
        {
            // The properties are set on the main thread, so change notifications are raised on the
            // UI thread.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                IsUserLoggedIn = false;
                UserFullName = null;
                UserEmailAddress = null;
            });
        }

        #endregion
    }
}
