using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Multiplies a size by the ratio given as parameter, e.g. a width by 0.5625 gives the height
    /// of a 16:9 frame. A non-positive size (not yet laid out) gives -1, the unset request.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SizeByRatioConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var size = System.Convert.ToDouble(value ?? 0d, CultureInfo.InvariantCulture);
            var ratio = System.Convert.ToDouble(parameter ?? 1d, CultureInfo.InvariantCulture);
            return size > 0 ? size * ratio : -1d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
