/*
 * Passes when the value equals the current Value of ValueToCompare under object.Equals, two nulls
 * included; ValueToCompare must be assigned before Check runs.
 */
using WeldeLor.Interfaces.Validators;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsMatchRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public ValidatableObject<T> ValueToCompare { get; set; }

        public bool Check(T value)
        {
            return Equals(value, ValueToCompare.Value);
        }
    }
}
