/*
 * Static bridge that lets code without page access show alerts, yes/no prompts and option lists
 * through delegates assigned from outside. Each Show method awaits the matching delegate if it is
 * set. Otherwise it completes at once without showing anything.
 */
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;

namespace WeldeLor.Helpers
{
    public static class DisplayAlertHelper
    {
        /// <summary>
        /// While this is null, ShowDisplayAlert finishes without showing anything.
        /// </summary>
        public static Func<String, String, String, Task> DisplayAlert { get; set; }

        public static Func<String, String, String, String, Task<Boolean>> DisplayPrompt { get; set; }

        public static Func<String, String, String, FlowDirection, String[], Task<String>> DisplayOptionsPrompt { get; set; }

        public static async Task ShowDisplayAlert(String title, String message, String buttonContent)
        {
            if (DisplayAlert != null)
            {
                await DisplayAlert.Invoke(title, message, buttonContent);
            }
        }

        public static async Task<bool> ShowDisplayPrompt(String title, String message, String okContent, String cancelContent)
        {
            if (DisplayPrompt != null)
            {
                return await DisplayPrompt.Invoke(title, message, okContent, cancelContent);
            }
            // Without a delegate the answer is false, the same value the delegate may return for
            // its cancel button.
            return false;
        }

        /// <summary>
        /// The params array reaches the delegate as is, and with no extra arguments it is empty
        /// rather than null.
        /// </summary>
        public static async Task<String> ShowDisplayOptionsPrompt(String title, String cancelContent, String destructionContent, FlowDirection flowDirection, params String[] buttons)
        {
            if (DisplayOptionsPrompt != null)
            {
                return await DisplayOptionsPrompt.Invoke(title, cancelContent, destructionContent, flowDirection, buttons);
            }
            // With no delegate assigned, null is returned instead of a chosen option.
            return null;
        }
    }
}
