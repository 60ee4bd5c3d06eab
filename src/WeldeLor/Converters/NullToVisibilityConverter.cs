using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Converts to visibility.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NullToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed bool true inverts the result; a string parameter from XAML does not.
            var negate = parameter is bool && (bool)parameter;
            // Returns a bool, so the target property must accept bool, such as IsVisible. An empty
            // string is not null and counts as present here.
            return value == null ? negate : !negate;
        }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Write-back is unsupported and throws, so the binding must not be two-way.
            throw new NotImplementedException();
        }
    }
}
