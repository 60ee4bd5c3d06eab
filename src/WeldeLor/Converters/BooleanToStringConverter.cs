using System;
using System.Globalization;
using WeldeLor.Resources.Dictionaries;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Converters
{
    /// <summary>
    /// Picks one of two icon glyphs by a bool. The parameter is the index of the glyph pair:
    /// 0 is the bookmark (filled when true).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToStringConverter : IValueConverter
    {
        private static readonly string[][] glyphKeys =
        {
            new[] { "BookmarkFill", "Bookmark" },
        };

        private static readonly ResourceDictionary icons = new FontIcons();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!int.TryParse(parameter?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var index) || index < 0 || index >= glyphKeys.Length)
            {
                return string.Empty;
            }

            return icons[glyphKeys[index][value is bool flag && flag ? 0 : 1]];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
