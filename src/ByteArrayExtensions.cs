/*
 * Reinterprets a byte sequence as 16-bit values in native memory order, padding an odd-length
 * input with one trailing zero byte first.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class ByteArrayExtensions
    {
        public static short[] ToShorts(this IEnumerable<byte> array)
        {
            Check.NotNull(array, nameof(array));
            // Null has already thrown in Check.NotNull, so this branch only catches an empty
            // sequence.
            if (array.IsNullOrEmpty())
            {
                return new short[0];
            }

            var srcBytes = array.ToArray();
            byte[] resultBytes;
            Int32 bytesPerShort = 2;
            Int32 diff = srcBytes.Length % bytesPerShort;

            // For example, 3 bytes give diff 1 and a 4-byte buffer, and on little-endian {1,2,3}
            // becomes {0x0201, 0x0003}.
            if (diff != 0)
            {
                resultBytes = new byte[srcBytes.Length + bytesPerShort - diff];
                Array.Copy(srcBytes, resultBytes, srcBytes.Length);
            }
            else
            {
                resultBytes = srcBytes;
            }

            var result = new Int16[resultBytes.Length / bytesPerShort];
            unsafe
            {
                // Pinning keeps the buffer from moving while Marshal.Copy reads through the raw
                // pointer.
                fixed (byte* p = resultBytes)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }
    }
}
