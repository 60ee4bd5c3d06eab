// Stand-in for Syncfusion.Core.XForms (Syncfusion.XForms.Core): OnPlatformOrientation*Value markup extensions
// that give the value for the running platform, idiom and orientation (portrait when no size is known).
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syncfusion.XForms.Core
{
    public abstract class OnPlatformOrientationValue<T> : IMarkupExtension<T>
    {
        private bool hasDefault;
        private T defaultValue;

        public T Default { get => defaultValue; set { defaultValue = value; hasDefault = true; } }
        public T Desktop { get => Get("Desktop"); set => Set("Desktop", value); }
        public T PhonePortrait { get => Get("PhonePortrait"); set => Set("PhonePortrait", value); }
        public T PhoneLandscape { get => Get("PhoneLandscape"); set => Set("PhoneLandscape", value); }
        public T TabletPortrait { get => Get("TabletPortrait"); set => Set("TabletPortrait", value); }
        public T TabletLandscape { get => Get("TabletLandscape"); set => Set("TabletLandscape", value); }
        public T AndroidPhonePortrait { get => Get("AndroidPhonePortrait"); set => Set("AndroidPhonePortrait", value); }
        public T AndroidPhoneLandscape { get => Get("AndroidPhoneLandscape"); set => Set("AndroidPhoneLandscape", value); }
        public T iOSPhonePortrait { get => Get("iOSPhonePortrait"); set => Set("iOSPhonePortrait", value); }
        public T iOSPhoneLandscape { get => Get("iOSPhoneLandscape"); set => Set("iOSPhoneLandscape", value); }
        public T iOSTabletLandscape { get => Get("iOSTabletLandscape"); set => Set("iOSTabletLandscape", value); }

        private readonly System.Collections.Generic.Dictionary<string, T> values = new System.Collections.Generic.Dictionary<string, T>();

        private T Get(string key) => values.TryGetValue(key, out var v) ? v : default(T);
        private void Set(string key, T value) => values[key] = value;

        /// <summary>The value for the current platform, idiom and orientation, else Default.</summary>
        public T ProvideValue(IServiceProvider serviceProvider)
        {
            string idiom = Device.Idiom == TargetIdiom.Tablet ? "Tablet" : Device.Idiom == TargetIdiom.Desktop ? "Desktop" : "Phone";
            if (idiom == "Desktop" && values.TryGetValue("Desktop", out var desktop))
                return desktop;
            string orientation = IsLandscape() ? "Landscape" : "Portrait";
            string platform = Device.RuntimePlatform == Device.iOS ? "iOS" : Device.RuntimePlatform == Device.Android ? "Android" : "";
            if (platform.Length > 0 && values.TryGetValue(platform + idiom + orientation, out var platformValue))
                return platformValue;
            if (values.TryGetValue(idiom + orientation, out var idiomValue))
                return idiomValue;
            if (hasDefault)
                return defaultValue;
            return values.TryGetValue("Phone" + orientation, out var phoneValue) ? phoneValue : default(T);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        private static bool IsLandscape()
        {
            var page = Application.Current?.MainPage;
            return page != null && page.Width > 0 && page.Width > page.Height;
        }
    }

    public class OnPlatformOrientationIntValue : OnPlatformOrientationValue<int> { }

    public class OnPlatformOrientationDoubleValue : OnPlatformOrientationValue<double> { }

    public class OnPlatformOrientationStringValue : OnPlatformOrientationValue<string> { }

    public class OnPlatformOrientationThickness : OnPlatformOrientationValue<Thickness> { }
}
