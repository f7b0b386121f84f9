/*
 * Tests the word stream ShortMemoryStream, its per-word bit cursor ShortBitMemoryStream, the
 * generic MemoryStream<T> and the byte-stream helpers. Typed writes advance the word position by
 * the width of the value, and reads must follow the same widths. Failed reads and seeks leave the
 * position where it was. A Write callback edits the word at the position in place, or appends a
 * word at the end, and readers wait until it finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class StreamTests
    {
        /// <summary>
        /// Returns at most one byte per read, so the helpers must loop over partial reads to fill a
        /// value.
        /// </summary>
        private class OneByteAtATimeStream : MemoryStream
        {
            public OneByteAtATimeStream(byte[] buffer) : base(buffer) { }
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
            public override int Read(Span<byte> buffer) => base.Read(buffer[..Math.Min(buffer.Length, 1)]);
        }

        [Fact]
        public void WordStreamReadsBackWhatWasWritten()
        {
            var stream = new ShortMemoryStream();
            stream.WriteUInt16(7);
            stream.WriteUInt16s(new List<ushort> { 8, 9 });
            // Ex writes exactly the given number of words, here 1 and 2, which the later read
            // takes together with 8 and 9.
            stream.WriteUInt16sEx(new ushort[] { 1, 2 }, 2);
            stream.WriteInt32(-5);
            stream.WriteInt32s(new List<int> { 6, 7 });
            stream.WriteUInt32(uint.MaxValue);
            stream.WriteUInt32s(new List<uint> { 1 });
            stream.WriteInt64(long.MinValue);
            stream.WriteInt64s(new List<long> { 2 });
            stream.WriteInteger(0x123456789ABC, 3);
            stream.WriteIntegers(new List<long> { 1, 2 }, 3);
            stream.WriteSingle(1.5f);
            stream.WriteSingles(new List<float> { 2.5f });
            stream.WriteString("AB", 2);
            // Two words hold four characters, so Ex cuts "CDEFG" to "CDEF", while plain
            // WriteString refuses such input.
            stream.WriteStringEx("CDEFG", 2);
            // Setting bits 0 and 1 of a new word gives the 3 read back below.
            stream.Write(bits => bits.WriteBools(true, true));

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(0, stream.Seek(0, SeekOrigin.Begin));
            Assert.Equal(7, stream.ReadUInt16());
            Assert.Equal(new ushort[] { 8, 9, 1, 2 }, stream.ReadUInt16s(4));
            Assert.Equal(-5, stream.ReadInt32());
            Assert.Equal(new[] { 6, 7 }, stream.ReadInt32s(2));
            Assert.Equal(uint.MaxValue, stream.ReadUInt32());
            Assert.Equal(new uint[] { 1 }, stream.ReadUInt32s(1));
            Assert.Equal(long.MinValue, stream.ReadInt64());
            Assert.Equal(new long[] { 2 }, stream.ReadInt64s(1));
            Assert.Equal(0x123456789ABC, stream.ReadInteger(3));
            Assert.Equal(new long[] { 1, 2 }, stream.ReadIntegers(2, 3));
            Assert.Equal(1.5f, stream.ReadSingle());
            Assert.Equal(new[] { 2.5f }, stream.ReadSingles(1));
            Assert.Equal("AB", stream.ReadString(2));
            Assert.Equal("CDEF", stream.ReadString(2));
            Assert.True(stream.TryRead(out short flags));
            Assert.Equal(3, flags);
            Assert.False(stream.TryRead(out short _));
            Assert.Equal(stream.Length, stream.ToArray().Length);
        }

        [Fact]
        public void WordStreamRefusesBadCountsAndShortReads()
        {
            var stream = new ShortMemoryStream(new short[] { 1, 2, 3 });
            stream.Seek(1, SeekOrigin.Begin);

            // From position 1 only two words remain, too few for a long or for two uints; these
            // failures throw the base Exception and leave the position at 1.
            Assert.Throws<Exception>(() => stream.ReadInt64());
            Assert.Throws<Exception>(() => stream.ReadUInt32s(2));
            Assert.Equal(1, stream.Position);
            Assert.Throws<ArgumentOutOfRangeException>(() => stream.ReadInt32s(0));
            Assert.Throws<Exception>(() => stream.WriteInteger(1, 4));
            Assert.Throws<Exception>(() => stream.ReadIntegers(1, 2));
            Assert.Throws<Exception>(() => stream.WriteString("ABCDE", 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => stream.Seek(-2, SeekOrigin.Current));
            Assert.Equal(1, stream.Position);

            stream.Seek(3, SeekOrigin.Begin);
            // Init replaces the content with one word and pulls the position from 3 back to the
            // new length, 1, so nothing is left to read.
            stream.Init(new short[] { 9 });
            Assert.Equal(1, stream.Position);
            Assert.False(stream.TryRead(out short _));
        }

        [Fact]
        public void UInt16sExPadsAndCuts()
        {
            var stream = new ShortMemoryStream();

            // Short input is padded with zero words, long input is cut, and null writes zeros: 1,
            // 2 becomes 1, 2, 0; 3, 4, 5 becomes 3, 4; null becomes 0.
            stream.WriteUInt16sEx(new ushort[] { 1, 2 }, 3);
            stream.WriteUInt16sEx(new ushort[] { 3, 4, 5 }, 2);
            stream.WriteUInt16sEx(null, 1);

            Assert.Equal(new short[] { 1, 2, 0, 3, 4, 0 }, stream.ToArray());
        }

        [Fact]
        public void WriteActionChangesTheWordInPlace()
        {
            var stream = new ShortMemoryStream(new short[] { 1, 0x10, 4 });

            // TryRead hands back a bit cursor over word 0, whose bit 0 is set.
            Assert.True(stream.TryRead(out ShortBitMemoryStream first));
            Assert.True(first.ReadBool());
            // The callback works on word 1 at the current position: setting bit 1 of 0x10 gives
            // 0x12, and the position moves past it to 2.
            stream.Write(bits => { bits.Seek(1, SeekOrigin.Begin); bits.WriteBools(true); });

            Assert.Equal(2, stream.Position);
            Assert.Equal(new short[] { 1, 0x12, 4 }, stream.ToArray());

            stream.Seek(0, SeekOrigin.End);
            // At the end there is no word to edit, so the callback's bits go into a newly appended
            // word, 1.
            stream.Write(bits => bits.WriteBools(true));
            Assert.Equal(new short[] { 1, 0x12, 4, 1 }, stream.ToArray());
        }

        [Fact]
        public async Task TryReadWaitingOnAWriteSeesTheEndTheWriteMade()
        {
            var stream = new ShortMemoryStream(new short[] { 1 });
            Thread readerThread = null;
            Task<bool> reader = null;

            // The callback starts a reader and spins until that thread blocks, which shows that
            // TryRead waits while the write is in progress.
            stream.Write(bits =>
            {
                reader = Task.Factory.StartNew(() => { readerThread = Thread.CurrentThread; return stream.TryRead(out short _); }, TaskCreationOptions.LongRunning);
                while (readerThread == null || !readerThread.ThreadState.HasFlag(ThreadState.WaitSleepJoin)) Thread.Yield();
            });

            // Once the write ends, the position is past the only word, so the waiting reader gets
            // false and no word is added.
            Assert.False(await reader);
            Assert.Equal(1, stream.Length);
        }

        [Fact]
        public void BitCursorReadsBackWhatWasWritten()
        {
            var bits = new ShortBitMemoryStream();
            var bools = new bool[3];

            bits.WriteBools(true, false, true);
            bits.WriteInteger(4, 9);
            Assert.Equal(0, bits.Seek(0, SeekOrigin.Begin));
            Assert.Equal(3, bits.ReadBools(bools, 3));
            Assert.Equal(new[] { true, false, true }, bools);
            Assert.Equal(9, bits.ReadInteger(4));
            Assert.False(bits.ReadBool());
            // Bits 0 and 2 give 5, and 9 at bits 3 to 6 adds 9 << 3 = 72, so the word is 77, or
            // 0x4D; bit 7 stays clear.
            Assert.Equal(0x4D, bits.Value);
        }

        [Fact]
        public void BitCursorStopsAtBitSixteen()
        {
            var bits = new ShortBitMemoryStream(-1);
            // -1 has every bit set, and seeking 4 back from the end puts the cursor at bit 12,
            // leaving four bits.
            bits.Seek(-4, SeekOrigin.End);
            var bools = new bool[8];

            // Writing 8 bits, writing 5 bools or reading 5 bits past bit 16 each throw, and the
            // value and the position stay untouched.
            var write = Assert.Throws<ArgumentOutOfRangeException>(() => bits.WriteInteger(8, 1));
            Assert.Contains("输入值超出当前数据流可写入范围", write.Message);
            Assert.Contains("流的当前位置无法写入", Assert.Throws<ArgumentOutOfRangeException>(() => bits.WriteBools(new bool[5])).Message);
            Assert.Contains("流的当前位置无法读取", Assert.Throws<ArgumentOutOfRangeException>(() => bits.ReadInteger(5)).Message);
            Assert.Equal(-1, bits.Value);
            Assert.Equal(12, bits.Position);

            // ReadBools reads only the four bits that are left and returns that count instead of
            // throwing.
            Assert.Equal(4, bits.ReadBools(bools, 8));
            Assert.Contains("流的当前位置已经到达末端", Assert.Throws<ArgumentOutOfRangeException>(() => bits.ReadBool()).Message);
            Assert.Throws<ArgumentOutOfRangeException>(() => bits.Seek(1, SeekOrigin.End));
        }

        [Fact]
        public void ElementStreamOfAnyType()
        {
            var stream = new MemoryStream<string>();
            var read = new string[3];

            stream.Write("a");
            stream.Write(new[] { "b", "c" }, 0, 2);
            stream.Seek(1, SeekOrigin.Begin);

            // From position 1 only two elements remain, so Read returns 2 and leaves the third
            // slot null.
            Assert.Equal(2, stream.Read(read, 0, 3));
            Assert.Equal(new[] { "b", "c", null }, read);
            Assert.False(stream.TryRead(out string _));
            stream.Seek(0, SeekOrigin.Begin);
            Assert.True(stream.TryRead(out string first));
            Assert.Equal("a", first);
            Assert.Equal(new[] { "a", "b", "c" }, stream.ToArray());
        }

        [Fact]
        public void ElementStreamGrowsPastItsFirstBuffer()
        {
            var stream = new MemoryStream<int>();
            stream.Write(7);
            // 4100 elements in one write plus two single writes give 4102, with the first and last
            // elements kept in place.
            stream.Write(new int[4100], 0, 4100);
            stream.Write(8);

            Assert.Equal(4102, stream.Length);
            Assert.Equal(7, stream.ToArray()[0]);
            Assert.Equal(8, stream.ToArray()[4101]);
        }

        [Fact]
        public async Task ByteStreamHelpers()
        {
            var stream = new MemoryStream();
            // The write helpers return the number of bytes written, 4 for an int and 8 for a long.
            Assert.Equal(4, stream.WriteInt32(-7));
            Assert.Equal(8, stream.WriteInt64(long.MaxValue));

            // GetAllBytes returns all 12 bytes even though the position is at the end.
            Assert.Equal(12, stream.GetAllBytes().Length);
            Assert.Equal(12, (await stream.GetAllBytesAsync()).Length);
            stream.Position = 0;
            Assert.Equal(-7, stream.ReadInt32());
            Assert.Equal(long.MaxValue, stream.ReadInt64());

            var trickle = new OneByteAtATimeStream(stream.ToArray());
            Assert.Equal(-7, trickle.ReadInt32());
            Assert.Equal(long.MaxValue, trickle.ReadInt64());
            // Three bytes cannot fill an int, so the looping read ends in EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => new OneByteAtATimeStream(new byte[3]).ReadInt32());

            var copy = new MemoryStream();
            // The call is written as a static one because Stream's own instance CopyToAsync would
            // otherwise win over the extension; the copy holds all 12 bytes even though the reads
            // left the position at the end.
            await StreamExtensions.CopyToAsync(stream, copy, default);
            Assert.Equal(stream.ToArray(), copy.ToArray());

            var abc = new MemoryStream(new byte[] { 97, 98, 99 });
            // The digest comes back as uppercase hex and is the same from the stream as from its
            // bytes.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", abc.GetMD5());
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", abc.ToArray().GetMD5());
        }
    }
}
