/*
 * Looks up an OnPlatform<string> resource by key and returns the value declared for the running
 * platform as a string.
 */
using System.Linq;
using Xamarin.Forms;

namespace WeldeLor.Helpers
{
    public static class ResourceHelper
    {
        public static string GetFontFamily(this string fontFamilyName)
        {
            // Throws if the key is absent, if the resource is not OnPlatform<string>, or if no
            // entry's first platform name matches the current platform.
            return ((OnPlatform<string>)Application.Current.Resources[fontFamilyName]).Platforms.FirstOrDefault(item => item.Platform.FirstOrDefault() == Device.RuntimePlatform).Value.ToString();
        }
    }
}
