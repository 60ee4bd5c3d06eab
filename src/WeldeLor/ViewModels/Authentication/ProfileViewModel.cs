/*
 * Builds the profile form: one validatable field each for first and last name, age group, gender,
 * country, address and newsletter consent, plus the pick lists for age groups and genders. The
 * constructor resolves the authorization service and then calls InitializeProperties, which
 * creates the fields with their starting values and ends by calling AddValidationRules; both are
 * virtual hooks that subclasses extend. AreFieldsValid validates every field and combines the
 * results. Setters go through ReactiveUI's RaiseAndSetIfChanged, so replacing a whole field object
 * notifies bindings.
 */
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using ReactiveUI;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Common.Enumerators.User;
using Common.Constants;

namespace WeldeLor.ViewModels.Authentication
{
    [Preserve(AllMembers = true)]
    public class ProfileViewModel : LoginViewModel
    {
        #region Private fields

        protected IAuthorizationService authorizationService;

        private ValidatableObject<string> firstName;
        private ValidatableObject<string> lastName;
        private ValidatableObject<KeyValuePair<DateTime, string>> ageGroup;
        private ValidatableObject<KeyValuePair<EUserGender, string>> gender;
        private ValidatableObject<KeyValuePair<string, string>> country;
        private ValidatableObject<string> address;
        private ValidatableObject<bool> subscribeToNewsletters;

        /// <summary>
        /// Filled once per instance by the static GetAgeGroups, before the constructor body runs.
        /// </summary>
        List<KeyValuePair<DateTime, string>> ageGroups = GetAgeGroups();

        #endregion Private fields

        #region Public properties

        public ValidatableObject<string> FirstName
        {
            get => firstName;
            set => this.RaiseAndSetIfChanged(ref firstName, value);
        }

        public ValidatableObject<string> LastName
        {
            get => lastName;
            set => this.RaiseAndSetIfChanged(ref lastName, value);
        }

        public List<KeyValuePair<DateTime, string>> AgeGroups
        {
            get => ageGroups;
            // Assignments are ignored, so the list always stays the one built when the instance
            // was created.
            set { }
        }

        public ValidatableObject<KeyValuePair<DateTime, string>> AgeGroup
        {
            get => ageGroup;
            set => this.RaiseAndSetIfChanged(ref ageGroup, value);
        }

        /// <summary>
        /// Built anew on each read; it offers only Male and Female, not the None value that the
        /// Gender field starts with.
        /// </summary>
        public List<KeyValuePair<EUserGender, string>> Genders => GetGender();

        public ValidatableObject<KeyValuePair<EUserGender, string>> Gender
        {
            get => gender;
            set => this.RaiseAndSetIfChanged(ref gender, value);
        }

        public ValidatableObject<KeyValuePair<string, string>> Country
        {
            get => country;
            set => this.RaiseAndSetIfChanged(ref country, value);
        }

        public ValidatableObject<string> Address
        {
            get => address;
            set => this.RaiseAndSetIfChanged(ref address, value);
        }

        public ValidatableObject<bool> SubscribeToNewsletters
        {
            get => subscribeToNewsletters;
            set => this.RaiseAndSetIfChanged(ref subscribeToNewsletters, value);
        }

        #endregion Public properties

        #region Constructor

        public ProfileViewModel()
        {
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService)); ;

            // Because this hook is virtual, a subclass override runs here, before that subclass's
            // own constructor body.
            InitializeProperties();
        }

        #endregion Constructor

        #region Private methods

        protected virtual bool AreFieldsValid()
        {
            // Each field is validated in its own statement rather than in one && chain, so every
            // field gets its Errors and IsValid updated even after an earlier one fails.
            var firstNameValid = FirstName.Validate();
            var lastNameValid = LastName.Validate();
            var ageGroupValid = AgeGroup.Validate();
            var genderValid = Gender.Validate();
            var countryValid = Country.Validate();
            var addressValid = Address.Validate();
            // With no rules added, SubscribeToNewsletters always validates as true.
            var subsribeValid = SubscribeToNewsletters.Validate();

            return firstNameValid && lastNameValid && ageGroupValid && genderValid && countryValid && addressValid && subsribeValid;
        }

        protected virtual void InitializeProperties()
        {
            FirstName = new ValidatableObject<string>();
            LastName = new ValidatableObject<string>();
            // A MinValue key with a blank label marks no age group chosen;
            // IsItemSelectedOrDefaultRule accepts it because the label is blank.
            AgeGroup = new ValidatableObject<KeyValuePair<DateTime, string>>
            {
                Value = new KeyValuePair<DateTime, string>(DateTime.MinValue, "")
            };
            // In the same way, the blank label lets the None gender pass its rule as the default
            // choice.
            Gender = new ValidatableObject<KeyValuePair<EUserGender, string>>
            {
                Value = new KeyValuePair<EUserGender, string>(EUserGender.None, "")
            };
            Country = new ValidatableObject<KeyValuePair<string, string>>
            {
                // At the beginning the country is Hungary
                Value = new KeyValuePair<string, string>("HU", "Magyarország")
            };
            Address = new ValidatableObject<string>();
            SubscribeToNewsletters = new ValidatableObject<bool>
            {
                Value = true
            };

            // Must run after every field exists, since it adds rules to them.
            AddValidationRules();
        }

        /// <summary>
        /// Names and address must be non-blank; age group, gender and country use
        /// IsItemSelectedOrDefaultRule; SubscribeToNewsletters gets no rule.
        /// </summary>
        protected virtual void AddValidationRules()
        {
            FirstName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Language.Current.MessageValidationErrorInvalidName
            });
            LastName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Language.Current.MessageValidationErrorInvalidName
            });
            AgeGroup.Validations.Add(new IsItemSelectedOrDefaultRule<KeyValuePair<DateTime, string>>
            {
                ValidationMessage = Language.Current.MessageValidationErrorAgeGroup
            });
            Gender.Validations.Add(new IsItemSelectedOrDefaultRule<KeyValuePair<EUserGender, string>>
            {
                ValidationMessage = Language.Current.MessageValidationErrorGender
            });
            Country.Validations.Add(new IsItemSelectedOrDefaultRule<KeyValuePair<string, string>>
            {
                ValidationMessage = Language.Current.MessageValidationErrorCountry
            });
            Address.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Language.Current.MessageValidationErrorAddress
            });
        }

        #endregion Private methods


        #region Public methods

        List<KeyValuePair<EUserGender, string>> GetGender()
        {
            return new List<KeyValuePair<EUserGender, string>>()
            {
                new KeyValuePair<EUserGender, string>(EUserGender.Male, Language.Current.GenderMale),
                new KeyValuePair<EUserGender, string>(EUserGender.Female, Language.Current.GenderFemale)
            };
        }

        /// <summary>
        /// Builds ten age brackets, each keyed by January 1 of the current decade minus the
        /// bracket's lower age and labelled "lower-upper", or "90+" for the last one.
        /// </summary>
        public static List<KeyValuePair<DateTime, string>> GetAgeGroups()
        {
            int ageMaximum = 90;
            // The current year is rounded down to a multiple of 10, so a year ending in 7 drops by
            // 7.
            var currentDecade = (int)(Math.Floor(DateTime.Now.Year / 10.0)) * 10;
            var actualDate = new DateTime(currentDecade, 1, 1);

            var retValList = new List<KeyValuePair<DateTime, string>>();

            //We need 0 (10-), 10 (10- 20), 20(20-30), ...90+ (90-300)
            for (int i = 0; i <= ageMaximum; i += 10)
            {
                // For i = 20 the key lies 20 years before the decade start and the label reads
                // "20-30"; for i = 90 the label is "90+".
                retValList.Add(new KeyValuePair<DateTime, string>(actualDate.AddYears(0 - i), $"{i}{(i == ageMaximum ? "+" : $"-{(i + 10)}")}"));
            }

            return retValList;
        }

        #endregion Public methods
    }
}
