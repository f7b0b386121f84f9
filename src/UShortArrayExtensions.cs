/*
 * Reinterprets UInt16 sequences as bytes, bits, Int16, Int32 or Int64 by copying raw memory in
 * native byte order. ToBools is built on ToBytes. ToInt32s and ToInt64s first pad the input with
 * zero elements up to a whole number of target values, so no trailing elements are lost.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System
{
    /// <summary>
    /// 无符号补码类型数组的扩展类
    /// </summary>
    public static class UShortArrayExtensions
    {
        /// <summary>
        /// 将无符号补码类型数组转换为一个布尔类型的数组
        /// </summary>
        /// <param name="array">无符号补码类型集合</param>
        /// <returns>返回布尔类型数组</returns>
        public static bool[] ToBools(this IEnumerable<UInt16> array)
        {
            // Each UInt16 gives 16 bools. BitArray takes bit 0 of byte 0 first, so on a
            // little-endian machine [0x0001] gives true followed by 15 false.
            Check.NotNull(array, nameof(array));

            //将byte[]转换成bit[]
            var bitArray = new BitArray(array.ToBytes());

            var result = new bool[bitArray.Count];
            bitArray.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// 将一个补码类型数组转换为一个byte类型的数组
        /// </summary>
        /// <param name="array">补码类型数组</param>
        /// <returns>返回byte类型数组</returns>
        public static unsafe byte[] ToBytes(this IEnumerable<UInt16> array)
        {
            Check.NotNull(array, nameof(array));

            // Materialized once so it can be pinned; empty input returns an empty array before
            // pinning.
            var value = array.ToArray();

            //新建一个byte类型的数组
            var result = new byte[value.Length * sizeof(UInt16)];
            if (result.Length == 0) return result;
            // Copies Length*2 bytes, low byte first on a little-endian machine.
            fixed (UInt16* p = value)
            {
                //复制ushort[]到byte[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
            }
            return result;
        }

        /// <summary>
        /// 将补码类型数组转换为int类型数组
        /// </summary>
        /// <param name="array">补码类型数组</param>
        /// <returns>返回int类型数组</returns>
        public static unsafe int[] ToInt32s(this IEnumerable<UInt16> array)
        {
            Check.NotNull(array, nameof(array));
            var value = array.ToArray();
            // Two UInt16 values make one int.
            var size = sizeof(int) / 2;
            // Rounds the length up to a multiple of size, with zeros in the new slots. [1, 2, 3]
            // becomes [1, 2, 3, 0], which on a little-endian machine gives 0x00020001 (131073) and
            // 3.
            var padded = new UInt16[value.Length % size != 0
                ? value.Length + size - value.Length % size
                : value.Length];
            Array.Copy(value, padded, value.Length);

            //新建一个int类型的数组
            var result = new int[padded.Length / size];

            // Empty input returns an empty array before pinning.
            if (result.Length == 0) return result;
            fixed (UInt16* p = padded)
            {
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
            }
            return result;
        }
        /// <summary>
        /// 将无符号补码类型数组转换为long类型数组
        /// </summary>
        /// <param name="array">无符号补码类型数组</param>
        /// <returns>返回long类型数组</returns>
        public static unsafe long[] ToInt64s(this IEnumerable<UInt16> array)
        {
            Check.NotNull(array, nameof(array));
            var value = array.ToArray();
            // Four UInt16 values make one long; 5 inputs are padded to 8 and give 2 longs, the
            // last with its upper three pieces zero.
            var size = sizeof(long) / 2;
            var padded = new UInt16[value.Length % size != 0
                ? value.Length + size - value.Length % size
                : value.Length];
            Array.Copy(value, padded, value.Length);

            //新建一个long类型的数组
            var result = new long[padded.Length / size];

            // Empty input returns an empty array before pinning.
            if (result.Length == 0) return result;
            fixed (UInt16* p = padded)
            {
                //复制ushort[]到long[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
            }
            return result;
        }

        /// <summary>
        /// 将无符号补码类型数组转换为一个补码类型数组
        /// </summary>
        /// <param name="array">无符号补码类型数组</param>
        /// <returns>返回一个补码类型数组</returns>
        public static unsafe Int16[] ToShorts(this IEnumerable<UInt16> array)
        {
            // With no Check.NotNull call here, a null array reaches ToArray, which throws
            // ArgumentNullException.
            var value = array.ToArray();
            //新建一个short类型的数组
            var result = new Int16[value.Length];

            if (result.Length == 0) return result;
            fixed (UInt16* p = value)
            {
                //复制ushort[]到short[]
                Marshal.Copy(new IntPtr(p), result, 0, value.Length);
            }
            return result;
        }
    }
}
