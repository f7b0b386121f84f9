/*
 * Splits ulong values into 16-bit pieces by copying their raw memory, so each value becomes four
 * Int16 elements in native byte order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System
{
    /// <summary>
    /// 双长整型的扩展类
    /// </summary>
    public static class UInt64Extensions
    {
        /// <summary>
        /// 将双长整型集合转换成补码类型数组
        /// </summary>
        /// <param name="value">双长整型</param>
        /// <returns>返回一个补码类型数组</returns>
        public static Int16[] ToShorts(this ulong value)
        {
            // On a little-endian machine, 0x0001000200030004 gives [4, 3, 2, 1].
            return ToShorts(new ulong[] { value });
        }
        /// <summary>
        /// 将双长整型集合转换成补码类型数组
        /// </summary>
        /// <param name="array">双长整型几何</param>
        /// <returns>返回一个补码类型数组</returns>
        public static unsafe Int16[] ToShorts(this IEnumerable<ulong> array)
        {
            Check.NotNull(array, nameof(array));
            // The sequence is materialized once so it can be pinned and sized.
            var value = array.ToArray();
            //新建一个补码类型的数组
            var result = new Int16[value.Length * sizeof(ulong) / 2];

            // Empty input returns an empty array before pinning.
            if (result.Length == 0) return result;
            // Copies value.Length*4 elements, which is every byte of the source.
            fixed (ulong* p = value)
            {
                //复制ulong[]到short[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
            }
            return result;
        }
    }
}
