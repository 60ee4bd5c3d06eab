/*
 * Contract for showing a message string as either a long or a short alert.
 */
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Helpers
{
    [Preserve(AllMembers = true)]
    public interface IMessageHelper
    {
        void ShowLongAlert(string message);

        void ShowShortAlert(string message);
    }
}
