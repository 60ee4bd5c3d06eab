using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// True when all bound values are equal, e.g. the active answer id and an answer's id.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsEqualConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Length > 1 && values.Skip(1).All(v => Equals(values[0], v));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
