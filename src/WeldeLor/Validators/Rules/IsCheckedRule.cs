/*
 * Passes a boolean through as the validation result, so the rule fails on false, or on true when
 * InverseLogic is set.
 */
using WeldeLor.Interfaces.Validators;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsCheckedRule : IValidationRule<bool>
    {
        public string ValidationMessage { get; set; }
        public bool InverseLogic { get; set; } = false;

        public bool Check(bool value)
        {
            if (InverseLogic)
            {
                return !value;
            }
            else
            {
                return value;
            }
        }
    }
}
