/*
 * Splits Int64 values into four 16-bit words each, in native memory order, so 2 longs give 8
 * shorts; empty input returns early because fixing an empty array yields a null pointer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class Int64Extensions
    {
        public static Int16[] ToShorts(this Int64 value) { return new Int64[] { value }.ToShorts(); }

        public static Int16[] ToShorts(this IEnumerable<Int64> array)
        {
            Check.NotNull(array, nameof(array));

            var srcInt64s = array.ToArray();
            var result = new Int16[srcInt64s.Length * 4];

            if (result.Length == 0) return result;
            unsafe
            {
                fixed (long* p = srcInt64s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }
    }
}
