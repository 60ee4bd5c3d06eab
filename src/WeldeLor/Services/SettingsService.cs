/*
 * Stores typed values in Xamarin.Essentials Preferences as strings. IFormattable value types go
 * through ToString and class types are stored as JSON, and reads convert back the same way. Any
 * other type throws NotSupportedException.
 */
using Common.Utils;
using Newtonsoft.Json;
using WeldeLor.Interfaces.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class SettingsService : ISettingsService
    {
        public bool TrySetSettings<TType>(string settingsKey, TType value)
        {
            var flag = false;

            // string is a class, so this branch only takes IFormattable value types such as int,
            // double, DateTime or enums. A string falls to the JSON branch, so "abc" is stored
            // with its JSON quotes. A bool is not IFormattable and reaches the throw.
            if ((typeof(TType).GetInterfaces().Contains(typeof(IFormattable)) ||
                typeof(TType) == typeof(string))
                && !typeof(TType).IsClass)
            {
                Preferences.Set(settingsKey, value.ToString());
                flag = true;
            }
            else if (typeof(TType).IsClass)
            {
                Preferences.Set(settingsKey, JsonConvert.SerializeObject(value));
                flag = true;
            }
            else
                throw new NotSupportedException($"Only {nameof(IFormattable)}, {nameof(String)} and serializable class supported in settings.");

            // Returns true whenever it does not throw.
            return flag;
        }

        public bool TryGetSettings<TType>(string settingsKey, out TType value)
        {
            value = default;
            var flag = false;

            if ((typeof(TType).GetInterfaces().Contains(typeof(IFormattable)) ||
                typeof(TType) == typeof(string))
                && !typeof(TType).IsClass)
            {
                // Returns false when the key is absent or the stored text can't be converted, and
                // value stays default.
                flag = Preferences.ContainsKey(settingsKey) && ConverterUtils.TryConvertValue(Preferences.Get(settingsKey, null), out value);
            }
            else if (typeof(TType).IsClass)
            {
                if (Preferences.ContainsKey(settingsKey))
                {
                    // Stored text that isn't valid JSON for TType throws instead of returning
                    // false.
                    value = JsonConvert.DeserializeObject<TType>(Preferences.Get(settingsKey, null));
                    flag = true;
                }
            }
            else
                throw new NotSupportedException($"Only {nameof(IFormattable)}, {nameof(String)} and serializable class supported in settings.");

            return flag;
        }

        public bool TryRemoveSettings(string settingsKey)
        {
            var flag = false;

            // Only a null key returns false; removing a key that is not present still returns
            // true.
            if (settingsKey != null)
            {
                Preferences.Remove(settingsKey);
                flag = true;
            }

            return flag;
        }
    }
}
