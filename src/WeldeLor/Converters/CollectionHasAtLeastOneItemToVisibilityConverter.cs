/*
 * Value converter that returns true when the bound value is an IList with at least one item and
 * false otherwise, with both results flipped by a bool true parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace WeldeLor.Converters
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class CollectionHasAtLeastOneItemToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string "True" from XAML is not a bool, so it does not invert.
            var reply = parameter is bool inverse && inverse == true ? false : true;

            if (value != null)
            {
                if (value is IList list && list.Count >= 1)
                {
                    return reply;
                }
            }
            // Null, empty lists and collections that do not implement IList all give this result.
            return !reply;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
