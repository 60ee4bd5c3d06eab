/*
 * Formats a nullable discount as a percent string, so null gives "-" and 15.5 gives "15.5%" under
 * the current culture's number format.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Helpers
{
    public static class ClubcardHelper
    {
        public static string GetDiscountText(this Double? item)
        {
            if (item == null)
            {
                return "-";
            }
            return $"{item}%";
        }
    }
}
