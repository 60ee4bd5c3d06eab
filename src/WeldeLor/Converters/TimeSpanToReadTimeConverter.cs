using Common.Constants;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Shows a reading or playing time as "1 óra 5 perc" or "5 perc"; started minutes count as
    /// whole ones. A null or non-TimeSpan value gives the empty string.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TimeSpanToReadTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeSpan time))
            {
                return string.Empty;
            }

            var minutes = (int)Math.Ceiling(time.TotalMinutes);
            return minutes >= 60
                ? $"{minutes / 60} {Language.Current.Hours} {minutes % 60} {Language.Current.Minutes}"
                : $"{minutes} {Language.Current.Minutes}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
