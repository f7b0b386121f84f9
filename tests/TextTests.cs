/*
 * Tests packing strings into 16-bit words at two characters per word, with optional padding to a
 * fixed word count, and counting Chinese characters.
 */
using System;
using System.Text;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class TextTests
    {
        [Fact]
        public void TextInWords()
        {
            var shorts = "Hello".GetShorts();
            var padded = "AB".GetShorts(null, ' ', 4);

            Assert.Equal(3, shorts.Length);
            Assert.Equal("Hello", shorts.GetString());
            Assert.Equal("Hello", "Hello".GetUShorts().GetString());
            // 'A' fills the low byte and 'B' the high one, and the three padding words are spaces;
            // passing false to GetString keeps those spaces.
            Assert.Equal(new short[] { 0x4241, 0x2020, 0x2020, 0x2020 }, padded);
            Assert.Equal("AB      ", padded.GetString(null, false));
            Assert.Empty("".GetShorts());
            Assert.Empty(((string)null).GetUShorts());
            Assert.Equal("", new short[0].GetString());
            Assert.Equal("", new ushort[0].GetString());
        }

        [Fact]
        public void ChineseCharactersAreCounted()
        {
            // The full-width comma is not counted, only the two ideographs.
            Assert.Equal(2, "a中b文c，".GetChineseCount());
            Assert.True('中'.IsChinese());
            Assert.False('，'.IsChinese());
        }
    }
}
