/*
 * Edits the signed-in user's profile and requests account deletion. The profile fields and their
 * validation come from ProfileViewModel; this class adds a new-password pair, fills the fields
 * from the authorization service's current user in a background load, and saves changes through
 * the same service. The load replaces the field objects and only then attaches the validation
 * rules, so the rules land on the replacement objects. IsLoaded becomes true only after a user was
 * found and copied in. Save and delete both report through ErrorMessage and, on success, pause
 * before navigating back.
 */
using Common.ViewModels.General;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;

namespace WeldeLor.ViewModels.Authentication
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ProfilePageViewModel : ProfileViewModel
    {
        #region Fields
        private bool isLoaded;
        private ValidatablePair<string> password = null!;
        /// <summary>
        /// The password field starts masked.
        /// </summary>
        private XF.Material.Forms.UI.MaterialTextFieldInputType passwordInputType = XF.Material.Forms.UI.MaterialTextFieldInputType.Password;
        #endregion

        #region Properties
        public bool IsLoaded { get => isLoaded; set => this.RaiseAndSetIfChanged(ref isLoaded, value); }
        public ValidatablePair<string> Password { get => password; set => this.RaiseAndSetIfChanged(ref password, value); }
        public XF.Material.Forms.UI.MaterialTextFieldInputType PasswordInputType { get => passwordInputType; set => this.RaiseAndSetIfChanged(ref passwordInputType, value); }

        public AsyncCommand SaveCommand { get; set; }
        public AsyncCommand DeleteAccountCommand { get; set; }
        #endregion

        public ProfilePageViewModel()
        {
            SaveCommand = new AsyncCommand(SaveClickedAsync);
            DeleteAccountCommand = new AsyncCommand(DeleteAccountClickedAsync);
        }

        /// <summary>
        /// The password pair is optional and is skipped when both boxes are blank. For example,
        /// typing "abc" into the first box only runs validation, and the empty second box then
        /// fails its not-empty and match rules.
        /// </summary>
        protected override bool AreFieldsValid()
        {
            var passwordIsValid = true;

            // Empty strings are valid, because people can modify the street name for example without passwords.
            if (!string.IsNullOrWhiteSpace(Password.Item1.Value) || !string.IsNullOrWhiteSpace(Password.Item2.Value))
                passwordIsValid = Password.Validate();

            // Because of &&, the base fields are checked only when the password check passed.
            return passwordIsValid && base.AreFieldsValid();
        }

        protected override void AddValidationRules()
        {
            // The first box must pass the strong-password rule. The second box must be filled and
            // must match the first.
            Password.Item1.Validations.Add(new IsStrongPasswordRule { ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorPassword });

            Password.Item2.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorPasswordNotMatch });
            Password.Item2.Validations.Add(new IsMatchRule<string> { ValueToCompare = Password.Item1, ValidationMessage = Common.Constants.Language.Current.MessageValidationErrorPasswordNotMatch });

            base.AddValidationRules();
        }

        protected override void InitializeProperties()
        {
            // Created here so that Password is not null before the asynchronous load finishes.
            Password = new ValidatablePair<string>();

            // Initialize the ui by the user's details.
            _ = InitializeAsync().ConfigureAwait(false);
        }

        private async Task InitializeAsync()
        {
            try
            {
                var user = await authorizationService.GetUserAsync();

                // A null user triggers a logout and leaves IsLoaded false.
                if (user != null)
                {
                    // Each field gets a new object, so no rules remain on it until
                    // AddValidationRules runs at the end of this method.
                    FirstName = new Validators.ValidatableObject<string> { Value = user.FirstName };
                    LastName = new Validators.ValidatableObject<string> { Value = user.LastName };

                    Password = new ValidatablePair<string>();

                    // FirstOrDefault yields a default pair with a null label when no entry
                    // matches. SaveClickedAsync treats that blank label as no selection.
                    AgeGroup = new ValidatableObject<KeyValuePair<DateTime, string>> { Value = AgeGroups.FirstOrDefault(g => g.Key == user.DayOfBirth) };
                    Gender = new ValidatableObject<KeyValuePair<Common.Enumerators.User.EUserGender, string>> { Value = Genders.FirstOrDefault(g => g.Key == user.Gender) };

                    // The country is set to a fixed entry here, not read from the user.
                    Country = new ValidatableObject<KeyValuePair<string, string>> { Value = new KeyValuePair<string, string>("HU", "Magyarország") };
                    Address = new ValidatableObject<string> { Value = user.Address };

                    SubscribeToNewsletters = new ValidatableObject<bool> { Value = user.SubscribedToNewsletters };

                    IsLoaded = true;
                }
                else
                    await authorizationService.LogoutAsync();
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string> { { "Message", "Error when trying to load user." }, { "ProfilePageViewModel", nameof(InitializeAsync) } });
                ErrorMessage = Common.Constants.Language.Current.MessageValidationErrorUnknown;
            }

            // Runs on all paths. On the logout or error path the rules attach to the objects
            // created before the load.
            AddValidationRules();
        }

        #region Command-related tasks
        private async Task SaveClickedAsync()
        {
            if (AreFieldsValid())
            {
                try
                {
                    // EmailAddress is sent empty and Phone as null, and a null password box is
                    // sent as an empty string.
                    var result = await authorizationService.UpdateDataAsync(new UserBasicViewModel
                    {
                        EmailAddress = string.Empty,
                        FirstName = FirstName.Value,
                        LastName = LastName.Value,
                        Password = Password.Item1.Value ?? string.Empty,
                        DayOfBirth = !string.IsNullOrWhiteSpace(AgeGroup.Value.Value) ? AgeGroup.Value.Key : null,
                        Gender = !string.IsNullOrWhiteSpace(Gender.Value.Value) ? Gender.Value.Key : null,
                        Country = Country.Value.Key,
                        Address = Address.Value,
                        Phone = null,
                        SubscribedToNewsletters = SubscribeToNewsletters.Value
                    });

                    if (result == Common.Enumerators.User.EUserChangeStatus.Success)
                    {
                        ErrorMessage = Common.Constants.Language.Current.MessageValidationInfoSuccessfullyChanged;

                        // Wait 3 seconds, so the user will notice it. This way, we can avoid displaying a snackbar.
                        await Task.Delay(3000);

                        await Common.Helpers.NavigationHelper.BackButtonClickedAsync(this);
                    }
                    else
                        ErrorMessage = GetUserChangeErrorMessage(result);
                }
                catch (Exception e)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string> { { "Message", "Error when trying to save user." }, { "ProfilePageViewModel", nameof(SaveClickedAsync) } });
                    ErrorMessage = Common.Constants.Language.Current.MessageValidationErrorUnknown;
                }
            }
        }

        private async Task DeleteAccountClickedAsync()
        {
            try
            {
                var result = await Helpers.DisplayAlertHelper.ShowDisplayPrompt(Common.Constants.Language.Current.AuthenticationDialogDeleteTitle, 
                                                                                Common.Constants.Language.Current.AuthenticationDialogDeleteMessage, 
                                                                                Common.Constants.Language.Current.DialogYes,
                                                                                Common.Constants.Language.Current.DialogCancel);
                // Nothing is sent unless the user confirms the prompt.
                if (result)
                {
                    var deletionResult = await authorizationService.RequestDeleteUserAsync();

                    // A non-success deletion status leaves the page open and ErrorMessage
                    // unchanged.
                    if (deletionResult == Common.Enumerators.User.EUserChangeStatus.Success)
                    {
                        ErrorMessage = Common.Constants.Language.Current.MessageValidationInfoSuccessfullySentDeletionRequest;

                        // Wait 3 seconds, so the user will notice it. This way, we can avoid displaying a snackbar.
                        await Task.Delay(3000);

                        await Common.Helpers.NavigationHelper.BackButtonClickedAsync(this);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors here are written to the console instead of App Center, and the user sees
                // the generic text.
                System.Console.WriteLine($"Error when trying to save user: {e}");
                ErrorMessage = Common.Constants.Language.Current.MessageValidationErrorUnknown;
            }
        }
        #endregion
    }
}
