/*
 * Validates an optional postal code against a regex picked by the two-letter key of the selected
 * country. A blank value always passes. When a country is set and its key is in the table, a
 * non-blank value must match that country's pattern; otherwise, including a missing country or an
 * unlisted key, a non-blank value must be exactly four digits.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ReactiveUI;
using WeldeLor.Interfaces.Validators;

namespace WeldeLor.Validators.Rules
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping this type's members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsPostalCodeOrDefaultRule : IValidationRule<string>
    {
        /// <summary>
        /// Built once when the type is first used, so a duplicate key here would throw during type
        /// initialization. Lookups use the default case-sensitive comparer, so a key of "de" misses
        /// and falls back to four digits; "US" accepts both "12345" and "12345-6789".
        /// </summary>
        private static Dictionary<string, string> PatternsByCountryCode =
            new Dictionary<string, string>(new List<KeyValuePair<string, string>>() {
                 new KeyValuePair<string, string>("AD", "^AD\\d{3}$"),
                 new KeyValuePair<string, string>("AT", "^\\d{4}$"),
                 new KeyValuePair<string, string>("AU", "^\\d{4}$"),
                 new KeyValuePair<string, string>("AZ", "^AZ\\d{4}$"),
                 new KeyValuePair<string, string>("BE", "^\\d{4}$"),
                 new KeyValuePair<string, string>("BG", "^\\d{4}$"),
                 new KeyValuePair<string, string>("BR", "^\\d{5}-\\d{3}$"),
                 new KeyValuePair<string, string>("BY", "2[1-4]{1}\\d{4}$"),
                 new KeyValuePair<string, string>("CA", "(?i)^[ABCEGHJKLMNPRSTVXY]\\d[ABCEGHJ-NPRSTV-Z][\\s\\-]?\\d[ABCEGHJ-NPRSTV-Z]\\d$"),
                 new KeyValuePair<string, string>("CH", "^\\d{4}$"),
                 new KeyValuePair<string, string>("CN", "^(0[1-7]|1[012356]|2[0-7]|3[0-6]|4[0-7]|5[1-7]|6[1-7]|7[1-5]|8[1345]|9[09])\\d{4}$"),
                 new KeyValuePair<string, string>("CZ", "^\\d{3}\\s?\\d{2}$"),
                 new KeyValuePair<string, string>("DE", "^\\d{5}$"),
                 new KeyValuePair<string, string>("DK", "^\\d{4}$"),
                 new KeyValuePair<string, string>("DO", "^\\d{5}$"),
                 new KeyValuePair<string, string>("DZ", "^\\d{5}$"),
                 new KeyValuePair<string, string>("EE", "^\\d{5}$"),
                 new KeyValuePair<string, string>("ES", "^(5[0-2]{1}|[0-4]{1}\\d{1})\\d{3}$"),
                 new KeyValuePair<string, string>("FI", "^\\d{5}$"),
                 new KeyValuePair<string, string>("FR", "^\\d{2}\\s?\\d{3}$"),
                 new KeyValuePair<string, string>("GB", "(?i)^(gir\\s?0aa|[a-z]{1,2}\\d[\\da-z]?\\s?(\\d[a-z]{2})?)$"),
                 new KeyValuePair<string, string>("GR", "^\\d{3}\\s?\\d{2}$"),
                 new KeyValuePair<string, string>("HR", "^([1-5]\\d{4}$)"),
                 new KeyValuePair<string, string>("HT", "^HT\\d{4}$"),
                 new KeyValuePair<string, string>("HU", "^\\d{4}$"),
                 new KeyValuePair<string, string>("ID", "^\\d{5}$"),
                 new KeyValuePair<string, string>("IE", "(?i)^(?!.*(?:o))[A-Za-z]\\d[\\dw]\\s\\w{4}$"),
                 new KeyValuePair<string, string>("IL", "^(\\d{5}|\\d{7})$"),
                 new KeyValuePair<string, string>("IN", "^((?!10|29|35|54|55|65|66|86|87|88|89)[1-9][0-9]{5})$"),
                 new KeyValuePair<string, string>("IR", "\\b(?!(\\d)\\1{3})[13-9]{4}[1346-9][013-9]{5}\\b"),
                 new KeyValuePair<string, string>("IS", "^\\d{3}$"),
                 new KeyValuePair<string, string>("IT", "^\\d{5}$"),
                 new KeyValuePair<string, string>("JP", "^\\d{3}\\-\\d{4}$"),
                 new KeyValuePair<string, string>("KE", "^\\d{5}$"),
                 new KeyValuePair<string, string>("KR", "^(\\d{5}|\\d{6})$"),
                 new KeyValuePair<string, string>("LI", "^(948[5-9]|949[0-7])$"),
                 new KeyValuePair<string, string>("LT", "^LT\\-\\d{5}$"),
                 new KeyValuePair<string, string>("LU", "^\\d{4}$"),
                 new KeyValuePair<string, string>("LV", "^LV\\-\\d{4}$"),
                 new KeyValuePair<string, string>("LK", "^\\d{5}$"),
                 new KeyValuePair<string, string>("MX", "^\\d{5}$"),
                 new KeyValuePair<string, string>("MT", "^[A-Za-z]{3}\\s{0,1}\\d{4}$"),
                 new KeyValuePair<string, string>("MY", "^\\d{5}$"),
                 new KeyValuePair<string, string>("NL", "(?i)^\\d{4}\\s?[a-z]{2}$"),
                 new KeyValuePair<string, string>("NO", "^\\d{4}$"),
                 new KeyValuePair<string, string>("NP", "(?i)^(10|21|22|32|33|34|44|45|56|57)\\d{3}$|^(977)$"),
                 new KeyValuePair<string, string>("NZ", "^\\d{4}$"),
                 new KeyValuePair<string, string>("PL", "^\\d{2}\\-\\d{3}$"),
                 new KeyValuePair<string, string>("PR", "^00[679]\\d{2}([ -]\\d{4})?$"),
                 new KeyValuePair<string, string>("PT", "^\\d{4}\\-\\d{3}?$"),
                 new KeyValuePair<string, string>("RO", "^\\d{6}$"),
                 new KeyValuePair<string, string>("RU", "^\\d{6}$"),
                 new KeyValuePair<string, string>("SA", "^\\d{5}$"),
                 new KeyValuePair<string, string>("SE", "^[1-9]\\d{2}\\s?\\d{2}$"),
                 new KeyValuePair<string, string>("SG", "^\\d{6}$"),
                 new KeyValuePair<string, string>("SI", "^\\d{4}$"),
                 new KeyValuePair<string, string>("SK", "^\\d{3}\\s?\\d{2}$"),
                 new KeyValuePair<string, string>("TH", "^\\d{5}$"),
                 new KeyValuePair<string, string>("TN", "^\\d{4}$"),
                 new KeyValuePair<string, string>("TW", "^\\d{3}(\\d{2})?$"),
                 new KeyValuePair<string, string>("UA", "^\\d{5}$"),
                 new KeyValuePair<string, string>("US", "^\\d{5}(-\\d{4})?$"),
                 new KeyValuePair<string, string>("ZA", "^\\d{4}$"),
                 new KeyValuePair<string, string>("ZM", "^\\d{5}$")
            });

        private const string PatternThreeDigit = @"^\d{3}$";
        /// <summary>
        /// Fallback pattern for Check when no country pattern applies.
        /// </summary>
        private const string PatternFourDigit = @"^\d{4}$";
        private const string PatternFiveDigit = @"^\d{5}$";
        private const string PatternSixDigit = @"^\d{6}$";

        public string ValidationMessage { get; set; }

        #region Properties

        /// <summary>
        /// Only the pair's Key is read, as the lookup into the table; its Value is ignored here.
        /// </summary>
        public ValidatableObject<KeyValuePair<string, string>> Country { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Traced: country DE with "12345" matches its five-digit pattern and passes; DE with
        /// "1234" fails; DE with "" skips the first branch and passes as blank; an unlisted key
        /// with "12345" fails the four-digit fallback.
        /// </summary>
        public bool Check(string value)
        {
            if (Country?.Value.Key != null && PatternsByCountryCode.TryGetValue(Country.Value.Key, out string pattern) && !string.IsNullOrWhiteSpace(value))
            {
                // Regex.IsMatch succeeds on a match anywhere in value, so only the ^ and $ anchors
                // in a pattern force the whole string to fit; patterns without (?i) are
                // case-sensitive, so AD accepts "AD123" but not "ad123".
                return Regex.IsMatch(value, pattern);
            }

            // Also reached for blank values when a country pattern exists, which is what lets an
            // empty field stay valid.
            return string.IsNullOrWhiteSpace(value) || Regex.IsMatch(value, PatternFourDigit);
        }

        #endregion

    }
}
