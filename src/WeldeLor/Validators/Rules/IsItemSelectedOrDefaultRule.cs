/*
 * Decides by reflection whether a picker item counts as chosen, reading its public properties
 * named Value and Key, as a KeyValuePair has. A blank or null Value label passes at once as the
 * default choice; otherwise the type of the Key decides the result.
 */
using WeldeLor.Interfaces.Validators;
using System;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsItemSelectedOrDefaultRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            // For a struct item such as KeyValuePair this test is always true; only a null
            // reference-type item drops straight to the final false.
            if (value != null)
            {
                var propertyInfos = value.GetType().GetProperties();

                var valueProperty = propertyInfos.FirstOrDefault(p => p.Name == "Value");
                if (valueProperty != null)
                {
                    // Nothing selected counts as the default choice
                    var valueObject = valueProperty.GetValue(value, null);
                    if (valueObject == null || valueObject is string text && string.IsNullOrWhiteSpace(text))
                    {
                        return true;
                    }
                }

                var keyProperty = propertyInfos.FirstOrDefault(p => p.Name == "Key");
                if (keyProperty != null)
                {
                    var enumValue = keyProperty.GetValue(value, null) as Enum;
                    if (enumValue != null)
                    {
                        // An enum key fails only when its integer value is -1.
                        return (int)Convert.ChangeType(enumValue, typeof(int)) != -1;
                    }

                    var stringValue = keyProperty.GetValue(value, null) as string;
                    if (stringValue != null)
                    {
                        // Any non-null string key passes, so a country pair whose key is "HU" is
                        // accepted.
                        return stringValue != null;
                    }

                    var dateTimeValue = keyProperty.GetValue(value, null);
                    if (dateTimeValue is DateTime)
                    {
                        // A DateTime key fails only at DateTime.MinValue; keys of any other type
                        // fall through to false.
                        return (DateTime)dateTimeValue != DateTime.MinValue;
                    }
                }
            }

            return false;
        }
    }
}
