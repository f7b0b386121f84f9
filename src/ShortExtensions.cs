/*
 * Reads and writes bit fields inside a 16-bit value, with bit 0 as the least significant bit.
 * Every method rejects a start outside 0 to 15 and a field running past bit 15, and SetBools packs
 * its bools into a number and delegates to SetInteger.
 */
using System.Collections;
using System.Linq;

namespace System
{
    public static class ShortExtensions
    {
        public static Boolean GetBool(this Int16 value, Int32 start)
        {
            Check.Range(nameof(start), start, 0, 15, true, true);

            // Any nonzero masked result converts to true; for example, value 4 with start 2 gives
            // true.
            return Convert.ToBoolean(value & (1 << start));
        }
        public static Boolean[] GetBools(this Int16 value, Int32 start, Int32 count)
        {
            Check.Range(nameof(start), start, 0, 15, true, true);
            if (start + count > 16)
            {
                throw new ArgumentOutOfRangeException($"输入值组合超出范围{nameof(start)}:{start},{nameof(count)}:{count}");
            }

            // On little-endian, ToInt32s pads the short into a 32-bit value whose upper half is
            // zero, so the BitArray holds 32 bits and the earlier check keeps the taken range
            // within the first 16.
            var bits = new BitArray(new Int16[] { value }.ToInt32s());
            return bits.OfType<Boolean>().Skip(start).Take(count).ToArray();
        }

        public static Int16 SetBools(this Int16 value, Int32 start, params Boolean[] bools)
        {
            Check.Range(nameof(start), start, 0, 15, true, true);
            if (bools.IsNullOrEmpty()) return value;

            if (start + bools.Length > 16)
            {
                throw new ArgumentOutOfRangeException($"输入值组合超出范围{nameof(start)}:{start},{nameof(bools)}.{nameof(bools.Length)}:{bools.Length}");
            }
            // With at most 16 bools, the packed bits fit in the first short, with bool 0 in bit 0.
            var bits = BoolArrayExtensions.ToShorts(bools)[0];
            return value.SetInteger(start, bools.Length, bits);
        }

        public static Int16 GetInteger(this Int16 value, Int32 start, Int32 bitCount)
        {
            Check.Range(nameof(start), start, 0, 15, true, true);
            if (start + bitCount > 16)
            {
                throw new ArgumentOutOfRangeException($"输入值组合超出范围{nameof(start)}:{start},{nameof(bitCount)}:{bitCount}");
            }

            // Casting to UInt16 first makes the shift fill with zeros; for example, value 180
            // (binary 10110100) with start 2 and bitCount 3 gives 45 & 7 = 5.
            return (Int16)(((UInt16)value >> start) & ((1 << bitCount) - 1));
        }

        public static Int16 SetInteger(this Int16 value, Int32 start, Int32 bitCount, Int32 data)
        {
            Check.Range(nameof(start), start, 0, 15, true, true);
            if (start + bitCount > 16)
            {
                throw new ArgumentOutOfRangeException($"输入值组合超出范围{nameof(start)}:{start},{nameof(bitCount)}:{bitCount}");
            }

            if (data > Math.Pow(2, bitCount) - 1)
            {
                throw new ArgumentOutOfRangeException($"输入值{nameof(data)}:{data}超过{bitCount}位整数最大值{Math.Pow(2, bitCount) - 1}");
            }
            // For start 4 and bitCount 4: full 0xFF is shifted to 0xFF00, empty is 0x000F and mask
            // is 0xFF0F, so 0x1234 with data 0xA becomes 0x12A4.
            var full = ((1 << (16 - start - bitCount)) - 1);
            var empty = ((1 << start) - 1);
            var mask = (full << (start + bitCount)) | empty;
            var temp = (UInt16)value & mask;
            return (Int16)(temp | ((UInt16)data << start));
        }
    }
}
