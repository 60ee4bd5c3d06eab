/*
 * Accepts a password of at least eight characters that contains a lowercase letter, an uppercase
 * letter and a digit.
 */
using System.Text.RegularExpressions;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ReactiveUI;
using WeldeLor.Interfaces.Validators;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsStrongPasswordRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            // Null fails; "Abcdefg1" passes, while "abcdefg1" lacks an uppercase letter and fails.
            return value != null && Regex.IsMatch(value, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9]).{8,}$");
        }
    }
}
