/*
 * Checks conversions between numbers, bytes, bools and 16-bit words. Wider values split into words
 * low word first, floats and doubles go by their IEEE 754 bit patterns, and bytes and bools fill
 * each word from its low end. Converting words back pads a short tail with zero words, and the
 * bit-field helpers address bits 0 to 15 of a single word.
 */
using System;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void ValuesToWords()
        {
            // 0x00020001 splits into low word 1 and then high word 2.
            Assert.Equal(new short[] { 1, 2 }, 0x00020001.ToShorts());
            Assert.Equal(new ushort[] { 1, 2, 3, 4 }, new[] { 0x00020001, 0x00040003 }.ToUShorts());
            Assert.Equal(new short[] { 1, 2, 3, 4 }, 0x0004000300020001L.ToShorts());
            Assert.Equal(new short[] { 2, 1 }, 0x00010002u.ToShorts());
            Assert.Equal(new ushort[] { 0xFFFF, 0xFFFF }, new[] { uint.MaxValue }.ToUShorts());
            Assert.Equal(new short[] { -1, -1, -1, -1 }, ulong.MaxValue.ToShorts());
            // 1.0f has the bit pattern 0x3F800000, so its words are 0 and then 0x3F80; 1.0d,
            // 0x3FF0000000000000, gives three zero words and then 0x3FF0.
            Assert.Equal(new short[] { 0, 0x3F80 }, 1f.ToShorts());
            Assert.Equal(new ushort[] { 0, 0x3F80 }, new[] { 1f }.ToUShorts());
            Assert.Equal(new short[] { 0, 0, 0, 0x3FF0 }, 1d.ToShorts());
            Assert.Equal(new ushort[] { 0, 0, 0, 0x3FF0 }, new[] { 1d }.ToUShorts());
            // The first bool is bit 0 and the ninth is bit 8, which gives 0x0101 in one word.
            Assert.Equal(new short[] { 0x0101 }, new[] { true, false, false, false, false, false, false, false, true }.ToShorts());
            // The first byte goes in the low byte, so 1 and 2 give 0x0201, and the odd third byte
            // sits alone in the next word.
            Assert.Equal(new short[] { 0x0201, 3 }, new byte[] { 1, 2, 3 }.ToShorts());
            Assert.Empty(new byte[0].ToShorts());
            Assert.Empty(new int[0].ToShorts());
            Assert.Empty(new int[0].ToUShorts());
            Assert.Empty(new long[0].ToShorts());
            Assert.Empty(new uint[0].ToShorts());
            Assert.Empty(new uint[0].ToUShorts());
            Assert.Empty(new ulong[0].ToShorts());
            Assert.Empty(new float[0].ToShorts());
            Assert.Empty(new float[0].ToUShorts());
            Assert.Empty(new double[0].ToShorts());
            Assert.Empty(new double[0].ToUShorts());
        }

        [Fact]
        public void WordsBackToValues()
        {
            Assert.Equal(new[] { 0x00020001 }, 0x00020001.ToShorts().ToInt32s());
            Assert.Equal(new[] { uint.MaxValue }, uint.MaxValue.ToShorts().ToUInt32s());
            Assert.Equal(new[] { long.MinValue }, long.MinValue.ToShorts().ToInt64s());
            Assert.Equal(new[] { ulong.MaxValue }, ulong.MaxValue.ToShorts().ToUInt64s());
            Assert.Equal(new[] { 1.5f }, 1.5f.ToShorts().ToSingles());
            Assert.Equal(new[] { -2.25d }, (-2.25d).ToShorts().ToDoubles());
            // The zero padding byte of the last word comes back, so three bytes return as four.
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, new byte[] { 1, 2, 3 }.ToShorts().ToBytes());
            // ToBools yields 16 bools per word, so the result is sliced to the first three.
            Assert.Equal(new[] { true, false, true }, new[] { true, false, true }.ToShorts().ToBools()[..3]);
            Assert.Equal(new ushort[] { 65535 }, new short[] { -1 }.ToUShorts());
            Assert.Equal(new short[] { -1 }, new ushort[] { 65535 }.ToShorts());

            var words = new[] { 0x00020001 }.ToUShorts();
            Assert.Equal(new[] { 0x00020001 }, words.ToInt32s());
            Assert.Equal(new byte[] { 1, 0, 2, 0 }, words.ToBytes());
            Assert.True(words.ToBools()[0]);
            Assert.Equal(new[] { 7L }, 7L.ToShorts().ToUShorts().ToInt64s());

            var noShorts = new short[0];
            var noUShorts = new ushort[0];
            Assert.Empty(noShorts.ToBools());
            Assert.Empty(noShorts.ToInt32s());
            Assert.Empty(noShorts.ToUInt32s());
            Assert.Empty(noShorts.ToInt64s());
            Assert.Empty(noShorts.ToUInt64s());
            Assert.Empty(noShorts.ToUShorts());
            Assert.Empty(noShorts.ToSingles());
            Assert.Empty(noShorts.ToDoubles());
            Assert.Empty(noUShorts.ToBools());
            Assert.Empty(noUShorts.ToInt32s());
            Assert.Empty(noUShorts.ToInt64s());
            Assert.Empty(noUShorts.ToShorts());
        }

        [Fact]
        public void OddOrShortWordCountsArePaddedWithZeroWords()
        {
            // Words combine as unsigned halves: -1 and 0 form 0xFFFF rather than -1, and the odd 2
            // gets a zero high word.
            Assert.Equal(new[] { 0xFFFF, 2 }, new short[] { -1, 0, 2 }.ToInt32s());
            Assert.Equal(new uint[] { 0xFFFF }, new short[] { -1 }.ToUInt32s());
            // Five words make two longs, with the fifth word padded by three zero words.
            Assert.Equal(new[] { 1L, 5L }, new short[] { 1, 0, 0, 0, 5 }.ToInt64s());
            Assert.Equal(new ulong[] { 0xFFFF }, new short[] { -1 }.ToUInt64s());
            Assert.Equal(1f.ToShorts().ToSingles(), new short[] { 0, 0x3F80, 0 }.ToSingles()[..1]);
            Assert.Equal(2, new short[] { 0, 0, 0, 0x3FF0, 0 }.ToDoubles().Length);
            Assert.Equal(new[] { 0xFFFF, 2 }, new ushort[] { 0xFFFF, 0, 2 }.ToInt32s());
            Assert.Equal(new[] { 0xFFFFL }, new ushort[] { 0xFFFF }.ToInt64s());
        }

        [Fact]
        public void BitFieldsInOneWord()
        {
            short value = 0;
            value = value.SetInteger(4, 4, 5);
            // A width of 4 at bit 4 places 5 as 5 << 4 = 80; bit 4 is the low bit of that field,
            // so it reads true.
            Assert.Equal(80, value);
            Assert.Equal(5, value.GetInteger(4, 4));
            Assert.True(value.GetBool(4));

            value = value.SetBools(0, true, false, true);
            // Setting bits 0 and 2 adds 1 + 4 to 80, giving 85, whose low four bits read true,
            // false, true, false.
            Assert.Equal(85, value);
            Assert.Equal(new[] { true, false, true, false }, value.GetBools(0, 4));
        }

        [Fact]
        public void BitFieldRangesAndTheSignBit()
        {
            short value = -4096;

            // -4096 is 0xF000, so its top four bits read back as 15.
            Assert.Equal(15, value.GetInteger(12, 4));
            Assert.Equal((short)-1, ((short)0).SetInteger(0, 16, 0xFFFF));
            // Bit indexes run from 0 to 15, and a start plus width past 16, such as 12 + 5 or 8 +
            // 9, is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => value.GetBool(-1));
            Assert.Throws<ArgumentOutOfRangeException>(() => value.GetBool(16));
            Assert.Throws<ArgumentOutOfRangeException>(() => value.GetBools(12, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => value.SetBools(15, true, true));
            Assert.Throws<ArgumentOutOfRangeException>(() => value.GetInteger(8, 9));
            Assert.Throws<ArgumentOutOfRangeException>(() => value.SetInteger(12, 8, 5));
            // 16 needs five bits, one more than a field of width 4 holds.
            Assert.Throws<ArgumentOutOfRangeException>(() => value.SetInteger(0, 4, 16));
            Assert.Equal(value, value.SetBools(3));
        }
    }
}
