/*
 * Fails a null value, or a value whose string form is empty or whitespace.
 */
using WeldeLor.Interfaces.Validators;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            // Non-strings are judged by their formatted text, so 0 becomes "0" and passes.
            return !String.IsNullOrWhiteSpace($"{value}");
        }
    }
}
