/*
 * Reinterprets sequences of 16-bit words as bools, bytes, 32-bit, 64-bit or floating-point values,
 * reversing the ToShorts extensions on those types, and hashes byte arrays with MD5. Each widening
 * conversion pads the word count with zero words up to a multiple of the target size, pins a
 * buffer and lets Marshal.Copy move the raw bytes in native memory order. Empty input gives an
 * empty array, because fixing an empty array would yield a null pointer.
 */
using System.Security.Cryptography;
using System.Collections;
using System.Runtime.InteropServices;
using System.Linq;

namespace System
{
    public static class ShortArrayExtensions
    {
        /// <summary>
        /// Each short contributes 16 bools, with each byte read lowest bit first, so two shorts
        /// give 32 bools; on little-endian, {1} yields true followed by fifteen false.
        /// </summary>
        public static Boolean[] ToBools(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            var bits = new BitArray(array.ToBytes());
            var result = new Boolean[bits.Count];
            bits.CopyTo(result, 0);
            return result;
        }

        public static Byte[] ToBytes(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            var srcInt16s = array.ToArray();
            // Two bytes per short, in native memory order, so on little-endian 0x0102 becomes
            // {0x02, 0x01}.
            var result = new Byte[srcInt16s.Length * 2];

            if (result.Length == 0) return result;
            unsafe
            {
                fixed (short* p = srcInt16s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static Int32[] ToInt32s(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            Int32 shortsPerInt32 = 2;
            // An odd count is padded with one zero short, e.g. 3 shorts become 4 and give 2 Int32
            // values; on little-endian the first short of each pair is the low half.
            Int32 diff = srcInt16s.Length % shortsPerInt32;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerInt32 - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new Int32[resultInt16s.Length / shortsPerInt32];
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (short* p = resultInt16s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static UInt32[] ToUInt32s(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            Int32 shortsPerInt32 = 2;
            Int32 diff = srcInt16s.Length % shortsPerInt32;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerInt32 - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new UInt32[resultInt16s.Length / shortsPerInt32];
            if (result.Length == 0) return result;
            unsafe
            {
                // Marshal.Copy writes srcInt16s.Length shorts into the zero-initialised UInt32
                // buffer, so with an odd count the high half of the last value stays zero.
                fixed (uint* p = result)
                {
                    Marshal.Copy(srcInt16s, 0, new IntPtr(p), srcInt16s.Length);
                    return result;
                }
            }
        }

        public static Int64[] ToInt64s(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            // Four shorts per 64-bit value: 5 shorts pad to 8 and give 2 Int64 values, the second
            // holding only the fifth short plus three zero words.
            Int32 shortsPerInt64 = 4;
            Int32 diff = srcInt16s.Length % shortsPerInt64;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerInt64 - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new Int64[resultInt16s.Length / shortsPerInt64];
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (short* p = resultInt16s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static UInt64[] ToUInt64s(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            Int32 shortsPerUInt64 = 4;
            Int32 diff = srcInt16s.Length % shortsPerUInt64;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerUInt64 - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new UInt64[resultInt16s.Length / shortsPerUInt64];
            if (result.Length == 0) return result;
            unsafe
            {
                // Copies the padded shorts into the pinned UInt64 buffer; the sizes match exactly
                // at 4 shorts per value.
                fixed (ulong* p = result)
                {
                    Marshal.Copy(resultInt16s, 0, new IntPtr(p), resultInt16s.Length);
                    return result;
                }
            }
        }

        /// <summary>
        /// Same-size reinterpretation, so negative shorts map to their two's-complement pattern;
        /// for example, -1 becomes 65535.
        /// </summary>
        public static UInt16[] ToUShorts(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            short[] srcInt16s = array.ToArray();
            var result = new UInt16[srcInt16s.Length];
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (UInt16* p = result)
                {
                    // The result is returned after leaving the fixed block, since the buffer only
                    // needs pinning during the copy.
                    Marshal.Copy(srcInt16s, 0, new IntPtr(p), srcInt16s.Length);
                }
            }
            return result;
        }

        public static Single[] ToSingles(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            // Two shorts per Single, reversing SingleExtensions.ToShorts; an odd count is padded
            // with a zero word.
            Int32 shortsPerSingle = 2;
            Int32 diff = srcInt16s.Length % shortsPerSingle;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerSingle - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new Single[resultInt16s.Length / shortsPerSingle];
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (short* p = resultInt16s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        public static Double[] ToDoubles(this System.Collections.Generic.IEnumerable<Int16> array)
        {
            Check.NotNull(array, nameof(array));

            short[] srcInt16s = array.ToArray();
            Int16[] resultInt16s;
            // Four shorts per Double, reversing DoubleExtensions.ToShorts; for example, 6 shorts
            // pad to 8 and give 2 doubles.
            Int32 shortsPerDouble = 4;
            Int32 diff = srcInt16s.Length % shortsPerDouble;

            if (diff != 0)
            {
                resultInt16s = new Int16[srcInt16s.Length + shortsPerDouble - diff];
                Array.Copy(srcInt16s, resultInt16s, srcInt16s.Length);
            }
            else
            {
                resultInt16s = srcInt16s;
            }

            var result = new Double[resultInt16s.Length / shortsPerDouble];
            if (result.Length == 0) return result;
            unsafe
            {
                fixed (short* p = resultInt16s)
                {
                    Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                    return result;
                }
            }
        }

        /// <summary>
        /// Hashes the bytes with MD5 and returns the digest as 32 uppercase hex characters, with
        /// the dashes of BitConverter.ToString removed; CompareUtils uses it to test byte arrays
        /// for equality.
        /// </summary>
        public static String GetMD5(this Byte[] data)
        {
            using var md5 = new MD5CryptoServiceProvider();
            var result = BitConverter.ToString(md5.ComputeHash(data));
            return result.Replace("-", "");
        }
    }
}
