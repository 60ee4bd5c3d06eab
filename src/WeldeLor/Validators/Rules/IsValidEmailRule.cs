/*
 * Accepts a value whose text form parses as a mail address and equals the parsed address exactly.
 */
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ReactiveUI;
using WeldeLor.Interfaces.Validators;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsValidEmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(string.Format("{0}", value));
                // The equality check rejects input that parses but carries a display name or angle
                // brackets; null formats as an empty string, which fails parsing.
                return addr.Address == string.Format("{0}", value);
            }
            catch
            {
                return false;
            }
        }
    }
}
