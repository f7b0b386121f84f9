/*
 * Reinterprets doubles as their raw bits split into 16-bit words, four per value in native memory
 * order, as signed or unsigned shorts; the single-value overload wraps its argument in a
 * one-element array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class DoubleExtensions
    {
        public static Int16[] ToShorts(this Double value) { return new Double[] { value }.ToShorts(); }

        public static Int16[] ToShorts(this IEnumerable<Double> array)
        {
            Check.NotNull(array, nameof(array));

            var srcDoubles = array.ToArray();
            // Each 8-byte double fills four shorts, so 3 doubles give 12 elements.
            var result = new Int16[srcDoubles.Length * 4];

            // A fixed statement on an empty array yields a null pointer, so empty input returns
            // before any copy.
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (double* p = srcDoubles)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static UInt16[] ToUShorts(this IEnumerable<Double> array)
        {
            Check.NotNull(array, nameof(array));

            var srcDoubles = array.ToArray();
            var result = new UInt16[srcDoubles.Length * 4];

            if (result.Length == 0) return result;
            unsafe
            {
                // Here the destination is pinned, and Marshal.Copy writes srcDoubles.Length
                // doubles of 8 bytes each, exactly filling four words per value.
                fixed (UInt16* p = result)
                {
                    Marshal.Copy(srcDoubles, 0, new IntPtr(p), srcDoubles.Length);
                    return result;
                }
            }
        }
    }
}
