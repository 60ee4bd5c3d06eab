/*
 * Value converter that returns true for null or an empty IList, and false for everything else,
 * with both results flipped by a bool true parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace WeldeLor.Converters
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class CollectionNullOrEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Here reply is the result for null or empty input, and it is inverted only by a boxed
            // bool true.
            var reply = parameter is bool inverse && inverse == true ? true : false;

            if (value != null)
            {
                if (value is IList list && list.Count == 0)
                {
                    return reply;
                }
            }
            else
            {
                return reply;
            }
            // A non-null value that is not an IList lands here and counts as non-empty whatever it
            // holds.
            return !reply;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
