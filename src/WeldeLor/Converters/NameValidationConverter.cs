using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Name validation converter.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NameValidationConverter : IValueConverter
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
            // Only the first message is shown. Null, a non-ICollection<string> value, or an empty
            // collection gives null, so the target shows nothing.
            return (value as ICollection<string>) is {} stringValues && (stringValues.Count > 0) ? stringValues.ElementAt(0) : null;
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
            // Write-back always yields null, so a two-way binding would clear the source.
            return null;
        }
    }
}
