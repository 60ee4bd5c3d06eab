using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// String to video URL converter.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringToVideoUrlConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value as string;
            // Null and non-string values skip this branch and pass through unchanged; only a
            // non-null string that is empty or whitespace is replaced.
            if ((null != str) && string.IsNullOrWhiteSpace(str))
            {
                // A blank page address makes the web view show an empty page instead of receiving
                // an unusable source.
                return @"about:blank";
            }

            // Non-blank strings are returned as given, with no trimming or checking that they are
            // valid addresses.
            return value;
        }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
