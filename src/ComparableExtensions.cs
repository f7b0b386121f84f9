/*
 * Adds an inclusive range test for IComparable<T> values: 5.IsBetween(1, 5) is true because both
 * ends count.
 */
namespace System
{
    public static class ComparableExtensions
    {
        public static bool IsBetween<T>(this T value, T minInclusiveValue, T maxInclusiveValue)
            where T : IComparable<T>
        {
            return value.CompareTo(minInclusiveValue) >= 0 && value.CompareTo(maxInclusiveValue) <= 0;
        }
    }
}
