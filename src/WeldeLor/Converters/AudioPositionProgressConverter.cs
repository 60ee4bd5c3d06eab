using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Turns an item's length (TimeSpan) and its position (milliseconds) into a 0..1 progress.
    /// With no length the progress is 0.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AudioPositionProgressConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2 || !(values[0] is TimeSpan length) || length <= TimeSpan.Zero || !(values[1] is double position))
            {
                return 0d;
            }

            return Math.Max(0d, Math.Min(1d, position / length.TotalMilliseconds));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
