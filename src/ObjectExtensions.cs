using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace System
{
    /// <summary>
    /// Defines some useful extension methods for System.Object.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Casts given object to the type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Type of the target object</typeparam>
        /// <param name="obj">Object to be cast</param>
        /// <returns>Cast object</returns>
        public static T As<T>(this object obj)
            where T : class
        {
            // A direct cast, so an object of an unrelated type throws InvalidCastException. Null
            // passes through as null.
            return (T)obj;
        }

        /// <summary>
        /// Converts given object to a value type using <see cref="Convert.ChangeType(object,System.Type)"/> method.
        /// </summary>
        /// <param name="obj">Object to be converted</param>
        /// <typeparam name="T">Type of the target object</typeparam>
        /// <returns>Converted object</returns>
        /// <exception cref="InvalidCastException">
        /// This conversion is not supported. -or- value is
        /// null or value is Empty.-or- value does not
        /// implement the <see cref="System.IConvertible" />
        /// interface.
        /// </exception>
        /// <exception cref="FormatException">
        /// value is not in a format recognized by conversionType.
        /// </exception>
        /// <exception cref="OverflowException">
        /// value represents a number that is out of the range
        /// of conversionType.
        /// </exception>
        public static T To<T>(this object obj)
            where T : struct
        {
            // Guid does not implement IConvertible, so Convert.ChangeType cannot produce it.
            // Instead it is parsed from the object's string form through its type converter.
            if (typeof(T) == typeof(Guid))
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(obj.ToString());
            }

            // The invariant culture makes text such as "1.5" convert the same way under every
            // regional setting.
            return (T)Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks if this object is in the given list of objects
        /// using default <see cref="EqualityComparer{TSource}.Default"/>.
        /// </summary>
        public static bool IsIn<T>(this T item, params T[] list)
        {
            return list.Contains(item);
        }

        /// <summary>
        /// Checks if this object is in the given list of objects
        /// using default <see cref="EqualityComparer{TSource}.Default"/>.
        /// </summary>
        public static bool IsIn<T>(this T item, IEnumerable<T> items)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// Returns the result of <paramref name="func"/> for the object if the condition is true, otherwise the object itself.
        /// </summary>
        public static T If<T>(this T obj, bool condition, Func<T, T> func)
        {
            if (condition)
            {
                return func(obj);
            }

            return obj;
        }

        /// <summary>
        /// Runs <paramref name="action"/> on the object if the condition is true and returns the object.
        /// </summary>
        public static T If<T>(this T obj, bool condition, Action<T> action)
        {
            if (condition)
            {
                action(obj);
            }

            return obj;
        }
    }
}
