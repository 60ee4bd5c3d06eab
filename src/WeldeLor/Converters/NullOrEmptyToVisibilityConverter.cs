using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Converts to visibility.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NullOrEmptyToVisibilityConverter : IValueConverter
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
            // A bool parameter of true inverts the result; any other parameter, including null or
            // the string "True", leaves it uninverted.
            var negate = parameter is bool && (bool)parameter;
            // Null, whitespace-only strings and Guid.Empty all count as empty and yield negate;
            // every other value, including zero numbers and empty collections, yields !negate.
            return value == null || (value is string && string.IsNullOrWhiteSpace((string)value)) || value is Guid && (Guid)value == Guid.Empty ? negate : !negate;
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
            // Bindings using this converter must be one-way; writing back throws.
            throw new NotImplementedException();
        }
    }
}
