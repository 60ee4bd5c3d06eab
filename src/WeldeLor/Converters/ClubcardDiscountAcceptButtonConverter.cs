/*
 * Multi-binding converter that both restyles a Syncfusion accept button and returns the caption it
 * should show, chosen by a special-discount status. It expects values in the order button, status,
 * a level dictionary and a required level. The button and status are needed for any styling, while
 * the last two only feed the not-available caption. Styling happens as a side effect inside
 * Convert, so the button changes each time the binding re-evaluates.
 */
using Common.Constants;
using Common.Enumerators.Galbeno;
using Common.Enumerators.Clubcard;
using Common.ViewModels.Clubcard;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace WeldeLor.Converters
{
    public class ClubcardDiscountAcceptButtonConverter : IMultiValueConverter
    {
        /// <summary>
        /// Static, so it is shared by every instance and every button. The first button converted
        /// fixes the gradient that the Available case later restores on any button.
        /// </summary>
        private static SfGradientBrush originalBackgroundGradient;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = string.Empty;

            // The target must accept a string, such as string or object; otherwise, or with null
            // values, the caption is empty and nothing is restyled.
            if (values == null || !targetType.IsAssignableFrom(typeof(string)))
            {
                return result;
            }
            // With fewer than three values, a first value that is not an SfButton, or a second
            // that is not a status, the button is left alone and the caption stays empty.
            if (values.Length >= 3)
            {
                if (values[0] is SfButton acceptButton)
                {
                    if (values[1] is SpecialDiscountStatus status)
                    {
                        // Captured before any branch sets BackgroundGradient to null, so Available
                        // can put the gradient back after a grayed-out state.
                        if (originalBackgroundGradient == null)
                        {
                            originalBackgroundGradient = acceptButton.BackgroundGradient;
                        }
                        // A status outside these four cases leaves the button as it is and returns
                        // an empty caption.
                        switch (status)
                        {
                            case SpecialDiscountStatus.Available:
                                acceptButton.IsEnabled = true;
                                acceptButton.IsVisible = true;
                                acceptButton.BackgroundGradient = originalBackgroundGradient;
                                result = Language.Current.ClubcardAcceptCoupon;
                                break;
                            case SpecialDiscountStatus.NotAvailable:
                                acceptButton.IsEnabled = false;
                                acceptButton.IsVisible = true;
                                // A plain Gray-900 background from the application resources, with
                                // the gradient cleared on the next line so that color shows.
                                acceptButton.BackgroundColor = (Color)Application.Current.Resources["Gray-900"];
                                acceptButton.BackgroundGradient = null;
                                // The caption needs a fourth value. Without it, or when that level
                                // is missing from the dictionary, the button is still grayed out
                                // but the caption stays empty. For example, a level whose view
                                // model Name is X gives ClubcardNotAvailableYet with {0} replaced
                                // by X.
                                var levels = values[2] as Dictionary<CardLevel, ClubcardLevelViewModel>;
                                if (levels != null && values.Length > 3 && values[3] is CardLevel maxLevel)
                                {
                                    if (levels.TryGetValue(maxLevel, out ClubcardLevelViewModel level))
                                    {
                                        result = Language.Current.ClubcardNotAvailableYet.Replace("{0}", level.Name);
                                    }
                                }
                                break;
                            case SpecialDiscountStatus.AlreadyInUse:
                                acceptButton.IsEnabled = false;
                                acceptButton.IsVisible = true;
                                acceptButton.BackgroundColor = (Color)Application.Current.Resources["Gray-900"];
                                acceptButton.BackgroundGradient = null;
                                result = Language.Current.ClubcardAlreadyInUse;
                                break;
                            // Unlike the other unavailable states, the button is also hidden and
                            // the caption is empty.
                            case SpecialDiscountStatus.Disabled:
                                acceptButton.IsEnabled = false;
                                acceptButton.IsVisible = false;
                                acceptButton.BackgroundColor = (Color)Application.Current.Resources["Gray-900"];
                                acceptButton.BackgroundGradient = null;
                                result = string.Empty;
                                break;
                        }
                    }
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only, so any binding back to the source throws.
            throw new NotSupportedException();
        }
    }
}
