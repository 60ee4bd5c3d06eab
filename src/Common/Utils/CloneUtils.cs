/*
 * Copies objects by reflection. CloneItem rebuilds lists element by element, and it copies other
 * objects by creating an instance of the same runtime type and passing it to CopyProperties.
 * CopyProperties copies each same-named, same-typed public property and recurses through CloneItem
 * for reference-type values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Common.Utils
{
    public static class CloneUtils
    {
        /// <summary>
        /// Cached handle to object.MemberwiseClone, which is protected and so is reached through
        /// reflection.
        /// </summary>
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Only reference types other than string and object count for recursive cloning: a
        /// List&lt;int&gt; does, but an int or a DateTime does not.
        /// </summary>
        public static bool IsDeepClonable(this Type type) => !(type.IsPrimitive || type.IsValueType || type.IsEnum || type == typeof(string) || type == typeof(object));

        public static T CloneItem<T>(this T itemFrom) where T : class, new()
        {
            if (itemFrom != null && typeof(IList).IsAssignableFrom(itemFrom.GetType()))
            {
                // The new list uses the source's first generic argument, so a List<Foo> becomes a
                // new List<Foo>; null elements are skipped, so the copy can be shorter than the
                // source.
                var elementType = itemFrom.GetType().GetGenericArguments().First();
                var newList = Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));

                var oldList = itemFrom as IList;
                var newItem = newList as IList;

                if (oldList != null)
                {
                    foreach (var item in oldList)
                    {
                        if (item != null)
                        {
                            var newItemInList = Convert.ChangeType(item, elementType);
                            // Here the element's runtime type decides deep cloning, whereas
                            // CopyProperties uses the declared property type.
                            newItemInList = item.GetType().IsDeepClonable() ? newItemInList?.CloneItem() : newItemInList;
                            newItem?.Add(newItemInList);
                        }
                    }
                }

                return (T)newItem;
            }
            else
            {
                if (itemFrom != null)
                {
                    var newItem = Activator.CreateInstance(itemFrom.GetType());
                    itemFrom.CopyProperties(ref newItem);
                    return (T)newItem;
                }

                return null;
            }
        }

        public static void CopyProperties<T1, T2>(this T1 itemFrom, T2 itemTo) where T1 : class, new() where T2 : class
        {
            var fromProperties = itemFrom.GetType().GetProperties();

            var toProperties = itemTo.GetType().GetProperties();

            foreach (var fromProperty in fromProperties)
            {
                var toProperty = toProperties.FirstOrDefault(p => p.Name == fromProperty.Name);

                if (toProperty != null && toProperty.PropertyType == fromProperty.PropertyType && toProperty.CanWrite && fromProperty.CanRead)
                {
                    var newFromValue = fromProperty.GetValue(itemFrom);
                    newFromValue = fromProperty.PropertyType.IsDeepClonable() ? newFromValue?.CloneItem() : newFromValue;
                    toProperty.SetValue(itemTo, newFromValue);
                }
            }
        }

        public static void CopyProperties<T1, T2>(this T1 itemFrom, ref T2 itemTo) where T1 : class, new() where T2 : class
        {
            // When source and target share a runtime type that counts for deep cloning, the target
            // is replaced by a shallow MemberwiseClone of the source. The caller's ref variable
            // then points at that clone, which carries fields without properties, and the property
            // pass follows.
            itemTo = itemFrom.GetType().IsDeepClonable() && itemFrom.GetType() == itemTo.GetType() ? (T2)CloneMethod.Invoke(itemFrom, null) : itemTo;

            itemFrom.CopyProperties(itemTo);
        }

        /// <summary>
        /// Maps any object onto a fresh T1; a null source returns the freshly constructed T1
        /// untouched.
        /// </summary>
        public static T1 CopyPropertiesIntoNewItem<T1>(this object itemFrom) where T1 : class, new()
        {
            var itemTo = new T1();

            if (itemFrom != null)
            {
                itemFrom.CopyProperties(ref itemTo);
            }

            return itemTo;
        }
    }
}
