/*
 * Treats one short as a 16-bit cursor: Value holds the word and Position counts bits from 0 up to
 * Length, which is 16. Init loads a word and rewinds to bit 0. Seek moves the cursor. Each read or
 * write calls the matching ShortExtensions helper at Position and then advances Position by the
 * bits it used. Writes replace Value with the helper's result, so callers read Value back once
 * their bits are set.
 */
namespace System.IO;

/// <summary>
/// 针对Short类型的比特位数据流
/// </summary>
public class ShortBitMemoryStream : IBitMemoryStream<short>
{
    /// <summary>
    /// Seek and every read and write method lock this object, so a cursor move and the Value update
    /// it goes with happen as one step.
    /// </summary>
    private readonly object _sync = new object();

    /// <summary>
    /// 当前Short值
    /// </summary>
    public short Value { get; private set; }

    /// <summary>
    /// 比特位总长度
    /// </summary>
    public int Length => 16;

    /// <summary>
    /// 当前比特位位置
    /// </summary>
    public int Position { get; set; }

    /// <summary>
    /// 构造函数
    /// </summary>
    public ShortBitMemoryStream() : this(0)
    {
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="value"></param>
    public ShortBitMemoryStream(short value)
    {
        Value = value;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="value"></param>
    public void Init(short value)
    {
        // Position is reset so that reads and writes on the new word start at bit 0 rather than at
        // the old word's cursor.
        Value = value;
        Position = 0;
    }

    /// <summary>
    /// 设置当前流的比特位位置
    /// </summary>
    /// <param name="offset">位置偏移</param>
    /// <param name="loc">计算当前位置的基础</param>
    /// <returns></returns>
    public int Seek(int offset, SeekOrigin loc)
    {
        lock (_sync)
        {
            // The target is taken relative to the chosen origin; for example, End with offset -4
            // gives 16 - 4 = 12.
            var target = 0;
            switch (loc)
            {
                case SeekOrigin.Begin:
                    target = offset;
                    break;

                case SeekOrigin.Current:
                    target = Position + offset;
                    break;

                case SeekOrigin.End:
                    target = Length + offset;
                    break;
            }

            // A target of 16 is allowed and means every bit has been used; 17 or -1 throws, and
            // Position keeps its old value.
            if (target < 0 || target > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            Position = target;
            return Position;
        }
    }

    /// <summary>
    /// 读取一个布尔值
    /// </summary>
    /// <returns></returns>
    public bool ReadBool()
    {
        lock (_sync)
        {
            // At Position 16 no bit is left, so this throws before anything is read.
            if (Position + 1 > Length)
            {
                throw new ArgumentOutOfRangeException("流的当前位置已经到达末端,无法读取1个布尔值.");
            }

            var ret = ShortExtensions.GetBool(Value, Position);
            Position++;
            return ret;
        }
    }

    /// <summary>
    /// 读取多个布尔值
    /// </summary>
    /// <param name="bools">接收数据的数组</param>
    /// <param name="count">要读取的数量</param>
    /// <returns>实际读取的数量</returns>
    public int ReadBools(bool[] bools, int count)
    {
        lock (_sync)
        {
            // The count is clipped to the bits that are left. At Position 12 with count 8, only 4
            // bits are read and 4 is returned, so bools needs room for at least the clipped count.
            var ret = Position + count > Length ? Length - Position : count;
            var values = ShortExtensions.GetBools(Value, Position, ret);
            Array.Copy(values, bools, ret);
            Position += ret;
            return ret;
        }
    }

    /// <summary>
    /// 写入多个布尔值
    /// </summary>
    /// <param name="bools"></param>
    public void WriteBools(params bool[] bools)
    {
        lock (_sync)
        {
            try
            {
                // Position advances only after the helper returns, so a failed write leaves both
                // Value and Position unchanged. The helper's range error is thrown again with the
                // count in the message.
                Value = ShortExtensions.SetBools(Value, Position, bools);
                Position += bools.Length;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new ArgumentOutOfRangeException($"流的当前位置无法写入{bools.Length}个布尔值.");
            }
        }
    }

    /// <summary>
    /// 读取一个指定位数的整数
    /// </summary>
    /// <param name="bitCount">比特位数</param>
    /// <returns></returns>
    public int ReadInteger(int bitCount)
    {
        lock (_sync)
        {
            try
            {
                // As with writes, Position moves only on success; Position 4 with bitCount 5 reads
                // from bit 4 and leaves Position at 9.
                var ret = ShortExtensions.GetInteger(Value, Position, bitCount);
                Position += bitCount;
                return ret;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new ArgumentOutOfRangeException($"流的当前位置无法读取{bitCount}位的整数.");
            }
        }
    }

    /// <summary>
    /// 写入一个指定位数的整数
    /// </summary>
    /// <param name="bitCount">比特位数</param>
    /// <param name="value"></param>
    public void WriteInteger(int bitCount, int value)
    {
        lock (_sync)
        {
            try
            {
                Value = ShortExtensions.SetInteger(Value, Position, bitCount, value);
                Position += bitCount;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new ArgumentOutOfRangeException("输入值超出当前数据流可写入范围.");
            }
        }
    }
}
