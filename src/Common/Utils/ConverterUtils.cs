/*
 * Converts a string to a requested type T and reports success through its bool result. Strings
 * pass through, and nullable types are unwrapped to their underlying type. Defined enum names are
 * parsed directly, and other types go to their own static TryParse, found by reflection.
 */
using System;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Common.Utils
{
    [Preserve(AllMembers = true)]
    public static class ConverterUtils
    {
        /// <summary>
        /// Tries to convert passed string value to requested type.
        /// </summary>
        public static bool TryConvertValue<T>(string stringValue, out T convertedValue)
        {
            var type = typeof(T);

            if (type == typeof(string))
            {
                convertedValue = (T)Convert.ChangeType(stringValue, typeof(T));

                return true;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // For a nullable target, null or empty input counts as success and yields null.
                if (string.IsNullOrEmpty(stringValue))
                {
                    convertedValue = default;

                    return true;
                }

                var converter = new System.ComponentModel.NullableConverter(type);
                type = converter.UnderlyingType;
            }

            if (type.IsEnum && Enum.IsDefined(type, stringValue))
            {
                convertedValue = (T)Enum.Parse(type, stringValue);

                return true;
            }

            // Looks up TryParse(string, out T) on the underlying type. For int? and "42" this
            // finds int.TryParse, which writes a boxed 42 into parameters[1], and the cast to int?
            // unboxes it.
            var typeArgs = new Type[] { typeof(string), type.MakeByRefType() };
            var method = type.GetMethod("TryParse", typeArgs);

            if (method == null)
            {
                convertedValue = default;

                return false;
            }

            var parameters = new object[] { stringValue, null };

            if (!((bool?)method?.Invoke(null, parameters)).GetValueOrDefault())
            {
                convertedValue = default;

                return false;
            }

            convertedValue = (T)parameters[1];

            return true;
        }
    }
}
