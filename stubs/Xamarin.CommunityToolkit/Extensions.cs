// Stand-in for Xamarin.CommunityToolkit.Extensions: popups on INavigation and the snackbar on a
// page. Without a device a shown popup is kept in OpenPopups until dismissed, and a snackbar is
// one console line.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class PopupExtensions
    {
        static readonly List<BasePopup> openPopups = new List<BasePopup>();

        /// <summary>Popups shown and not yet dismissed, the last one on top (for the host).</summary>
        public static IReadOnlyList<BasePopup> OpenPopups
        {
            get
            {
                lock (openPopups)
                    return openPopups.ToArray();
            }
        }

        public static void ShowPopup<T>(this INavigation navigation, Popup<T> popup)
        {
            if (popup.Parent == null && Application.Current != null)
                popup.Parent = Application.Current;
            lock (openPopups)
                openPopups.Add(popup);
            Console.WriteLine($"[Popup] show {popup.GetType().Name}");
        }

        public static Task<T> ShowPopupAsync<T>(this INavigation navigation, Popup<T> popup)
        {
            navigation.ShowPopup(popup);
            return popup.Result;
        }

        internal static void Close(BasePopup popup)
        {
            lock (openPopups)
                openPopups.Remove(popup);
            Console.WriteLine($"[Popup] dismissed {popup.GetType().Name}");
        }
    }

    public static class VisualElementExtensions
    {
        public static Task DisplaySnackBarAsync(this VisualElement visualElement, SnackBarOptions snackBarOptions)
        {
            Console.WriteLine($"[SnackBar] {snackBarOptions?.MessageOptions?.Message}");
            return Task.CompletedTask;
        }
    }
}
