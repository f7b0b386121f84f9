/*
 * Splits Single values into their raw 32-bit patterns as two 16-bit words each, in native memory
 * order, as signed or unsigned shorts; the single-value overload wraps its argument.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class SingleExtensions
    {
        public static Int16[] ToShorts(this Single value) { return new Single[] { value }.ToShorts(); }

        public static Int16[] ToShorts(this IEnumerable<Single> array)
        {
            Check.NotNull(array, nameof(array));

            var srcSingles = array.ToArray();
            // Two shorts per 4-byte float, so 3 floats give 6 elements; empty input returns early
            // because a fixed empty array yields a null pointer.
            var result = new Int16[srcSingles.Length * 2];

            if (result.Length == 0) return result;
            unsafe
            {
                fixed (Single* p = srcSingles)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static UInt16[] ToUShorts(this IEnumerable<Single> array)
        {
            Check.NotNull(array, nameof(array));

            var srcSingles = array.ToArray();
            var result = new UInt16[srcSingles.Length * 2];

            if (result.Length == 0) return result;
            unsafe
            {
                // Pins the destination and lets Marshal.Copy write srcSingles.Length floats of 4
                // bytes each, filling two words per value.
                fixed (UInt16* p = result)
                {
                    Marshal.Copy(srcSingles, 0, new IntPtr(p), srcSingles.Length);
                    return result;
                }
            }
        }
    }
}
