/*
 * Stores typed values as a run of 16-bit words on top of the base memory stream. Each Write method
 * turns its values into a short array through a conversion helper and passes the array to the base
 * Write, which grows the buffer and advances Position. Each fixed-width Read method sizes a short
 * array for the requested count, checks it against Length - Position, reads it, and converts it
 * back. Strings take two characters per word and are padded to fill their word count. Base
 * Position and Length are the only state shared by every method.
 */
using System.Collections.Generic;
using System.Text;

namespace System.IO;

/// <summary>
/// 针对Short类型的内存数据流
/// </summary>
public class ShortMemoryStream : MemoryStream<short, ShortBitMemoryStream>
{
    /// <summary>
    /// 当前Short类型Bit位的最大位置
    /// </summary>
    public int MaxSubPosition => 15;

    /// <summary>
    /// 当前Short类型所占的Bit位位置
    /// </summary>
    public int SubPosition { get; set; }

    /// <summary>
    /// 当前Byte数据
    /// </summary>
    protected byte CurrentValue;

    /// <summary>
    /// 构造函数
    /// </summary>
    public ShortMemoryStream()
    {
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="buffer"></param>
    public ShortMemoryStream(IEnumerable<short> buffer) : base(buffer)
    {
    }

    /// <summary>
    /// 写入一个Uint16值
    /// </summary>
    /// <param name="value"></param>
    public void WriteUInt16(ushort value)
    {
        // The cast keeps the 16 bits as they are under the language's default unchecked
        // conversion, so 65535 is stored as -1 and ReadUInt16 turns it back into 65535.
        var shorts = new short[] { (short)value };
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个Uint16值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteUInt16s(IEnumerable<ushort> values)
    {
        // When IsNullOrEmpty reports true, the method returns before writing, so Position and
        // Length stay unchanged.
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个Uint16值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteUInt16s(params ushort[] values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个Uint16值(指定长度，当数组长度大于指定长度直接截取,数组长度小于指定长度时填充0)
    /// </summary>
    /// <param name="data"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public void WriteUInt16sEx(ushort[] data, int length)
    {
        // A null array counts as length 0. When the length already matches, one bulk write is
        // enough. Otherwise exactly length words are written one at a time: data of length 3 with
        // length 5 gives d0, d1, d2, 0, 0, and data of length 7 with length 5 keeps only the first
        // five. A length of 0 or less writes nothing.
        var sourceLength = data?.Length ?? 0;
        if (data != null && sourceLength == length)
        {
            WriteUInt16s(data);
        }
        else
        {
            for (var i = 0; i < length; i++)
            {
                if (i < sourceLength)
                {
                    WriteUInt16(data[i]);
                }
                else
                {
                    WriteUInt16(0);
                }
            }
        }
    }

    /// <summary>
    /// 读取一个Uint16值
    /// </summary>
    /// <returns></returns>
    public ushort ReadUInt16()
    {
        // This delegates to ReadUInt16s(1), so it shares that method's remaining-length check and
        // exception.
        return ReadUInt16s(1)[0];
    }

    /// <summary>
    /// 读取多个Uint16值
    /// </summary>
    /// <param name="count">要读取的数量</param>
    /// <exception cref="Exception"></exception>
    /// <returns></returns>
    public ushort[] ReadUInt16s(int count)
    {
        // The count is checked against a minimum of 1 before any buffer is allocated.
        Check.RangeMin("count", count, 1, true);

        var shorts = new short[count];
        // This check makes the read all or nothing. With Length 10, Position 9 and count 2, the
        // sum 11 is greater than 10, so it throws and Position is unchanged, whereas the base Read
        // would copy only the one word left.
        if (Position + shorts.Length > Length)
        {
            throw new Exception($"当前数据流剩余长度不足以读取{count}个{nameof(UInt16)}");
        }

        Read(shorts, 0, shorts.Length);

        return shorts.ToUShorts();
    }

    /// <summary>
    /// 写入一个整形值
    /// </summary>
    /// <param name="value"></param>
    public void WriteInt32(int value)
    {
        // The write takes as many words as ToShorts returns, and ReadInt32s reads each value back
        // as two words.
        var shorts = value.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个整形值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteInt32s(IEnumerable<int> values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个整形值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteInt32s(params int[] values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 读取一个Int32值
    /// </summary>
    /// <returns></returns>
    public int ReadInt32()
    {
        return ReadInt32s(1)[0];
    }

    /// <summary>
    /// 读取多个Int32值
    /// </summary>
    /// <param name="count">要读取的数量</param>
    /// <exception cref="Exception"></exception>
    /// <returns></returns>
    public int[] ReadInt32s(int count)
    {
        Check.RangeMin("count", count, 1, true);

        // Each Int32 takes two words, so count 3 needs 6. At Position 4 with Length 9, the sum 10
        // is greater than 9, so this throws before reading.
        var shorts = new short[2 * count];
        if (Position + shorts.Length > Length)
        {
            throw new Exception($"当前数据流剩余长度不足以读取{count}个{nameof(Int32)}");
        }

        Read(shorts, 0, shorts.Length);

        return shorts.ToInt32s();
    }

    /// <summary>
    /// 写入一个Uint32值
    /// </summary>
    /// <param name="value"></param>
    public void WriteUInt32(UInt32 value)
    {
        var shorts = value.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个Uint32值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteUInt32s(IEnumerable<UInt32> values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个Uint32值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteUInt32s(params UInt32[] values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 读取一个Uint32值
    /// </summary>
    /// <returns></returns>
    public UInt32 ReadUInt32()
    {
        return ReadUInt32s(1)[0];
    }

    /// <summary>
    /// 读取多个Uint32值
    /// </summary>
    /// <param name="count">要读取的数量</param>
    /// <exception cref="Exception"></exception>
    /// <returns></returns>
    public UInt32[] ReadUInt32s(int count)
    {
        Check.RangeMin("count", count, 1, true);

        // Each UInt32 also takes two words, so the size and bounds check work as in ReadInt32s.
        var shorts = new short[2 * count];
        if (Position + shorts.Length > Length)
        {
            throw new Exception($"当前数据流剩余长度不足以读取{count}个{nameof(UInt32)}");
        }

        Read(shorts, 0, shorts.Length);

        return shorts.ToUInt32s();
    }

    /// <summary>
    /// 写入一个64位的整数值
    /// </summary>
    /// <param name="value"></param>
    public void WriteInt64(long value)
    {
        var shorts = value.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个64位的整数值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteInt64s(IEnumerable<long> values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个64位的整数值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteInt64s(params long[] values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 读取一个64位的整数值
    /// </summary>
    /// <returns></returns>
    public long ReadInt64()
    {
        return ReadInt64s(1)[0];
    }

    /// <summary>
    /// 读取多个64位的整数值
    /// </summary>
    /// <param name="count">要读取的数量</param>
    /// <exception cref="Exception"></exception>
    /// <returns></returns>
    public long[] ReadInt64s(int count)
    {
        Check.RangeMin("count", count, 1, true);

        // Each Int64 takes four words; count 2 needs 8 words left after Position.
        var shorts = new short[4 * count];
        if (Position + shorts.Length > Length)
        {
            throw new Exception($"当前数据流剩余长度不足以读取{count}个{nameof(Int64)}");
        }

        Read(shorts, 0, shorts.Length);

        return shorts.ToInt64s();
    }

    /// <summary>
    /// 写入一个非标长度的整数值
    /// </summary>
    /// <param name="value"></param>
    public void WriteInteger(long value, int shortCount)
    {
        // Only a width of three words is accepted. Write copies just the first three words of the
        // ToShorts result and drops the rest of that array.
        if (shortCount != 3) throw new Exception("目前只支持3个W");
        var shorts = value.ToShorts();
        Write(shorts, 0, shortCount);
    }

    /// <summary>
    /// 写入非标长度的整数值
    /// </summary>
    public void WriteIntegers(IEnumerable<long> values, int shortCount)
    {
        if (shortCount != 3) throw new Exception("目前只支持3个W");
        // Each value goes through WriteInteger on its own, so each one is written as three words
        // in order.
        values.ForEach((long value) => WriteInteger(value, shortCount));
    }

    /// <summary>
    /// 写入非标长度的整数值
    /// </summary>
    public void WriteIntegers(long[] values, int shortCount)
    {
        if (shortCount != 3) throw new Exception("目前只支持3个W");
        // The cast makes the call bind to the IEnumerable overload; without it, the call would
        // bind to this overload again and recurse without end.
        WriteIntegers((IEnumerable<long>)values, shortCount);
    }

    /// <summary>
    /// 读取一个非标长度的整数值
    /// </summary>
    /// <returns></returns>
    public long ReadInteger(int shortCount)
    {
        if (shortCount != 3) throw new Exception("目前只支持3个W");
        // The three words read here go to ToInt64s, and only its first result is returned. Unlike
        // ReadInt64s, there is no remaining-length check before the read.
        var shorts = new short[shortCount];
        Read(shorts, 0, shortCount);
        return shorts.ToInt64s()[0];
    }

    /// <summary>
    /// 读取非标长度的整数值
    /// </summary>
    public long[] ReadIntegers(int count, int shortCount)
    {
        if (shortCount != 3) throw new Exception("目前只支持3个W");
        List<long> values = new List<long>();
        // The loop runs count times, and each pass reads three more words; a count of 0 or less
        // returns an empty array.
        while (count-- > 0)
        {
            values.Add(ReadInteger(shortCount));
        }

        return values.ToArray();
    }

    /// <summary>
    /// 写入一个单精度浮点数值
    /// </summary>
    /// <param name="value"></param>
    public void WriteSingle(float value)
    {
        var shorts = value.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个单精度浮点数值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteSingles(IEnumerable<float> values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入多个单精度浮点数值
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public void WriteSingles(params float[] values)
    {
        if (values.IsNullOrEmpty()) return;
        var shorts = values.ToShorts();
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 读取一个浮点数(单精度)值
    /// </summary>
    /// <returns></returns>
    public float ReadSingle()
    {
        return ReadSingles(1)[0];
    }

    /// <summary>
    /// 读取多个浮点数(单精度)值
    /// </summary>
    /// <param name="count">要读取的数量</param>
    /// <exception cref="Exception"></exception>
    /// <returns></returns>
    public float[] ReadSingles(int count)
    {
        Check.RangeMin("count", count, 1, true);

        // Each float takes two words, the same as Int32.
        var shorts = new short[2 * count];
        if (Position + shorts.Length > Length)
        {
            throw new Exception($"当前数据流剩余长度不足以读取{count}个{nameof(Single)}");
        }

        Read(shorts, 0, shorts.Length);

        return shorts.ToSingles();
    }

    /// <summary>
    /// 写入字符串,字符串以short形式存储
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public void WriteString(string str, int count, Encoding encoding = null, char paddingChar = ' ')
    {
        // A null string is treated as empty, and a count of 0 returns before anything is written,
        // so the stream is unchanged.
        Check.RangeMin("count", count, 0, true);
        if (str == null) str = string.Empty;
        if (count == 0) return;

        if (encoding == null)
        {
            encoding = Encoding.ASCII;
        }

        // Each word holds two characters, so the string may have at most 2 * count of them; count
        // 4 allows 8 characters, and 9 throws.
        if (str.Length > count * 2)
        {
            throw new Exception($"输入字符串长度为:{str.Length},超出了{nameof(count)}所限定的范围");
        }

        // Padding makes the text exactly 2 * count characters long; for example, "AB" with count 2
        // becomes "AB" followed by two padding characters. The encoded words are then written as
        // one block.
        str = str.PadRight(count * 2, paddingChar);
        var shorts = str.GetShorts(encoding);
        Write(shorts, 0, shorts.Length);
    }

    /// <summary>
    /// 写入字符串,字符串以short形式存储(超长截取)
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public void WriteStringEx(string str, int count, Encoding encoding = null, char paddingChar = ' ')
    {
        var newStr = str;
        // Text longer than 2 * count is cut down before the length check in WriteString can throw;
        // for example, "ABCDEFGH" with count 3 becomes "ABCDEF". Null and empty strings pass
        // through unchanged.
        if (!string.IsNullOrEmpty(newStr) && newStr.Length > 2 * count)
        {
            newStr = newStr.Substring(0, 2 * count);
        }
        WriteString(newStr, count, encoding, paddingChar);
    }

    /// <summary>
    /// 从当前流中读取字符串,字符串以short形式存储
    /// </summary>
    /// <param name="count"></param>
    /// <param name="encoding"></param>
    /// <param name="trimChar"></param>
    /// <returns></returns>
    public string ReadString(int count, Encoding encoding = null, bool isTrimEnd = true, char trimChar = ' ')
    {
        Check.RangeMin("count", count, 0, true);
        if (encoding == null)
        {
            encoding = Encoding.ASCII;
        }

        // Read copies at most the words left after Position, so any slots it cannot fill stay 0.
        // GetString then decodes all count words with the chosen trim settings, and count 0 reads
        // nothing.
        var shorts = new short[count];
        Read(shorts, 0, shorts.Length);

        return shorts.GetString(encoding, isTrimEnd, trimChar);
    }
}
