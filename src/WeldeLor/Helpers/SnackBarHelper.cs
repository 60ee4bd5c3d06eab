/*
 * Shows two-second snack bars with white text on the application's main page. Informational
 * messages use the PrimaryColor resource as background, while errors use PrimaryDarkenColor. Both
 * return the toolkit's task so callers can await it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;

namespace WeldeLor.Helpers
{
    public static class SnackBarHelper
    {
        public static Task DisplayInfoSnackBarAsync(String message)
        {
            // This needs Application.Current and MainPage to be set, and the PrimaryColor resource
            // must exist and hold a Color, or the lookup or cast throws.
            return Application.Current.MainPage.DisplaySnackBarAsync(new SnackBarOptions()
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                Duration = TimeSpan.FromSeconds(2),
                MessageOptions = new MessageOptions()
                {
                    Foreground = Color.White,
                    Message = message
                }
            });
        }

        /// <summary>
        /// The layout matches the info bar, and only the background resource, PrimaryDarkenColor,
        /// differs.
        /// </summary>
        public static Task DisplayErrorSnackBarAsync(String message)
        {
            return Application.Current.MainPage.DisplaySnackBarAsync(new SnackBarOptions()
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryDarkenColor"],
                Duration = TimeSpan.FromSeconds(2),
                MessageOptions = new MessageOptions()
                {
                    Foreground = Color.White,
                    Message = message
                }
            });
        }

    }
}
