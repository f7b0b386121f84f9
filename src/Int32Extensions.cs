/*
 * Splits Int32 values into their raw 16-bit halves, two per value in native memory order, as
 * signed or unsigned shorts; the single-value overload wraps its argument.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class Int32Extensions
    {
        public static Int16[] ToShorts(this Int32 value) { return new Int32[] { value }.ToShorts(); }

        public static Int16[] ToShorts(this IEnumerable<Int32> array)
        {
            Check.NotNull(array, nameof(array));

            var srcInt32s = array.ToArray();
            // With little-endian memory, 0x00010002 becomes {0x0002, 0x0001}, so the low half
            // comes first.
            var result = new Int16[srcInt32s.Length * 2];

            // An empty array would be pinned as a null pointer, so empty input returns early.
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (Int32* p = srcInt32s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static UInt16[] ToUShorts(this IEnumerable<Int32> array)
        {
            Check.NotNull(array, nameof(array));

            var srcInt32s = array.ToArray();
            var result = new UInt16[srcInt32s.Length * 2];

            if (result.Length == 0) return result;
            unsafe
            {
                // Pins the destination and copies srcInt32s.Length Int32 values of 4 bytes each,
                // filling both halves of every value.
                fixed (UInt16* p = result)
                {
                    Marshal.Copy(srcInt32s, 0, new IntPtr(p), srcInt32s.Length);
                    return result;
                }
            }
        }
    }
}
