/*
 * Copies a typed array into a newly allocated array of the same length, throwing on null input.
 */
using System;

namespace System
{
    public static class ArrayExtensions
    {
        public static T[] Clone<T>(this T[] input)
        {
            Check.NotNull(input, nameof(input));

            var result = new T[input.Length];
            Array.Copy(input, result, input.Length);
            return result;
        }
    }
}
