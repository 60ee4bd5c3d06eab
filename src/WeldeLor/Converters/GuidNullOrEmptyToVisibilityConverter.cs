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
    public class GuidNullOrEmptyToVisibilityConverter : IValueConverter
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
            // Only a boxed bool true inverts; other parameters are ignored.
            var negate = parameter is bool && (bool)parameter;
            // Unlike the null-or-empty converter, a null value, a non-Guid value or Guid.Empty all
            // yield negate; only a non-empty Guid yields !negate.
            return value is Guid && (Guid)value != Guid.Empty ? !negate : negate;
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
            // Write-back is unsupported and throws.
            throw new NotImplementedException();
        }
    }
}
