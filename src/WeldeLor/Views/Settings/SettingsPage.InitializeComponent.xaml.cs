/*
 * Builds the settings page in code: a scroll view over a stream-quality combo box, account buttons
 * shown by sign-in state, link buttons and a version footer. Everything is bound by property name
 * to the SettingsPageViewModel.
 */
using WeldeLor.ViewModels.Settings;
using ReactiveUI.XamForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Views.Settings
{
    [Preserve(AllMembers = true)]
    public partial class SettingsPage : ReactiveContentView<SettingsPageViewModel>
    {
        public SettingsPage()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            var invertedBoolConverter = new InvertedBoolConverter();

            var streamingTitle = new Label
            {
                Text = "Streaming",
                FontSize = 14
            };

            var streamQualityComboBox = new SfComboBox
            {
                DisplayMemberPath = nameof(StreamQualityOptionViewModel.Name)
            };
            streamQualityComboBox.SetBinding(SfComboBox.DataSourceProperty, nameof(SettingsPageViewModel.StreamQualityOptions));
            streamQualityComboBox.SetBinding(SfComboBox.SelectedItemProperty, nameof(SettingsPageViewModel.SelectedStreamQuality), BindingMode.TwoWay);

            var editProfileButton = CreateCommandButton("Edit profile", nameof(SettingsPageViewModel.EditProfileCommand));
            editProfileButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.IsUserLoggedIn));

            var logoutButton = CreateCommandButton("Sign out", nameof(SettingsPageViewModel.LogoutCommand));
            logoutButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.IsUserLoggedIn));

            var loginButton = CreateCommandButton("Sign in", nameof(SettingsPageViewModel.LoginCommand));
            loginButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.IsUserLoggedIn), BindingMode.OneWay, invertedBoolConverter);

            var registerButton = CreateCommandButton("Create account", nameof(SettingsPageViewModel.RegisterCommand));
            registerButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.IsUserLoggedIn), BindingMode.OneWay, invertedBoolConverter);

            var reportProblemButton = CreateCommandButton("Report a problem", nameof(SettingsPageViewModel.FeedbackCommand));
            var termsButton = CreateCommandButton("Terms and conditions", nameof(SettingsPageViewModel.TermsAndConditionsCommand));
            var privacyButton = CreateCommandButton("Privacy policy", nameof(SettingsPageViewModel.PrivacyPolicyCommand));
            var cookieButton = CreateCommandButton("Cookie policy", nameof(SettingsPageViewModel.CookiePolicyCommand));
            var contactUsButton = CreateCommandButton("Contact us", nameof(SettingsPageViewModel.ContactCommand));

            var customFooter = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center
            };
            customFooter.SetBinding(Label.TextProperty, nameof(SettingsPageViewModel.ApplicationVersion), BindingMode.OneWay, null, "App version {0}");

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(16),
                Children =
                {
                    streamingTitle,
                    streamQualityComboBox,
                    editProfileButton,
                    logoutButton,
                    loginButton,
                    registerButton,
                    reportProblemButton,
                    termsButton,
                    privacyButton,
                    cookieButton,
                    contactUsButton,
                    customFooter
                }
            };

            this.Content = new ScrollView
            {
                Content = stackLayout
            };
        }

        /// <summary>
        /// Command is bound by path against the inherited binding context.
        /// </summary>
        private static Button CreateCommandButton(string text, string commandPath)
        {
            var button = new Button
            {
                Text = text
            };
            button.SetBinding(Button.CommandProperty, commandPath);

            return button;
        }
    }
}
