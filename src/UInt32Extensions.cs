/*
 * Splits uint values into 16-bit halves by copying their raw memory, so each uint becomes two
 * elements in native byte order, either as Int16 or, through ToUShorts, as UInt16.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System
{
    /// <summary>
    /// 双字类型针对IO操作的扩展
    /// </summary>
    public static class UInt32Extensions
    {
        /// <summary>
        /// 将双字类型集合转换成补码类型集合
        /// </summary>
        /// <param name="value">双字类型值</param>
        /// <returns>返回一个补码类型集合</returns>
        public static Int16[] ToShorts(this uint value)
        {
            // Wraps the value in a one-element array. On a little-endian machine, 0x12345678 gives
            // [0x5678, 0x1234].
            return ToShorts(new uint[] { value });
        }
        /// <summary>
        /// 将双字类型集合转换成补码类型集合
        /// </summary>
        /// <param name="array">双字类型集合</param>
        /// <returns>返回一个补码类型集合</returns>
        public static unsafe Int16[] ToShorts(this IEnumerable<uint> array)
        {
            Check.NotNull(array, nameof(array));

            // Materializing the sequence once means it is enumerated only once and can be pinned.
            var value = array.ToArray();

            //新建一个short类型的数组
            var result = new Int16[value.Length * sizeof(uint) / 2];

            // Empty input returns an empty array before any pinning.
            if (result.Length == 0) return result;
            // Copies value.Length*2 elements, which is every byte of the source.
            fixed (uint* p = value)
            {
                //复制uint[]到short[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
            }
            return result;
        }

        /// <summary>
        /// 将双字类型集合转换成无符号补码类型集合
        /// </summary>
        /// <param name="array">双字类型集合</param>
        /// <returns>返回一个补码类型集合</returns>
        public static unsafe UInt16[] ToUShorts(this IEnumerable<uint> array)
        {
            Check.NotNull(array, nameof(array));

            var value = array.ToArray();

            //新建一个short类型的数组
            var result = new Int16[value.Length * sizeof(uint) / 2];

            // The empty case also goes through ToUShorts, so both paths return the same element
            // type.
            if (result.Length == 0) return result.ToUShorts();
            fixed (uint* p = value)
            {
                //复制uint[]到short[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                // The pinned data has already been copied into result, so converting it inside the
                // fixed block does not depend on the pin.
                return result.ToUShorts();
            }
        }
    }
}
