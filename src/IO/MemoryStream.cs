using System.Collections.Generic;
using System.Linq;

namespace System.IO;

/// <summary>
/// 内存数据流
/// </summary>
public abstract class MemoryStream<T, TBitMemoryStream> where TBitMemoryStream : IBitMemoryStream<T>, new()
{
    /// <summary>
    /// Backing store. Its length is the capacity and can exceed Length. Slots between Length and
    /// the capacity hold default(T).
    /// </summary>
    private T[] _buffer;
    private readonly object _sync = new object();
    /// <summary>
    /// Counted in elements of T, not bytes. It is never negative because the Position setter
    /// rejects negative values.
    /// </summary>
    private long _position = 0;

    /// <summary>
    /// 数据包总长度（单位：short）
    /// </summary>
    public long Length { get; protected set; }

    /// <summary>
    /// 当前位置（单位：short）
    /// </summary>
    /// <remarks> Argument out range exception is thrown when the value is negative.</remarks>
    public long Position
    {
        get => _position;
        set
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("Position", value, "Position不能为负数");
            }
            // Moving past the capacity grows the buffer first, so a later read or write at the new
            // position stays inside the array.
            if (value > _buffer.Length)
            {
                ExpandCapacity(value);
            }

            _position = value;
            // Seeking or stepping beyond the end also extends Length. The gap reads back as
            // default(T).
            if (Length < _position)
            {
                Length = _position;
            }
        }
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public MemoryStream()
    {
        // A fresh stream starts with room for 4096 elements and a Length of 0.
        _buffer = new T[4096];
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="buffer"></param>
    public MemoryStream(IEnumerable<T> buffer)
    {
        Init(buffer);
    }

    /// <summary> 扩容缓冲区 </summary>
    private void ExpandCapacity(long newLength)
    {
        // Grows to 20% above the requested length, rounded up, so that small repeated writes do
        // not reallocate every time. For example, a request of 5000 gives 6000 slots, and a
        // request of 1 gives 2.
        var newBuffer = new T[(long)Math.Ceiling(newLength * 1.2)];
        Array.Copy(_buffer, newBuffer, _buffer.Length);
        _buffer = newBuffer;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="buffer"></param>
    public void Init(IEnumerable<T> buffer)
    {
        // The buffer is taken at exactly the source size, so the first write past the end triggers
        // growth. Position is left unchanged unless it lies past the new data, where it moves to
        // the end.
        _buffer = buffer.ToArray();
        Length = buffer.Count();
        if (Position > Length) Position = Length;
    }

    /// <summary>
    /// 设置当前流的位置
    /// </summary>
    /// <param name="offset">位置偏移</param>
    /// <param name="loc">计算当前位置的基础</param>
    /// <returns></returns>
    public long Seek(long offset, SeekOrigin loc)
    {
        lock (_sync)
        {
            // Stays 0 for a SeekOrigin value outside the three cases, which moves to the start.
            long newPosition = 0;
            switch (loc)
            {
                case SeekOrigin.Begin:
                    newPosition = offset;
                    break;

                case SeekOrigin.Current:
                    newPosition = Position + offset;
                    break;

                case SeekOrigin.End:
                    newPosition = Length + offset;
                    break;
            }

            if (newPosition < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            // Assigning through the property applies the same growth and Length extension as a
            // direct set.
            Position = newPosition;
            if (Length < Position)
            {
                Length = Position;
            }

            if (Length > _buffer.Length)
            {
                ExpandCapacity(Length);
            }

            return Position;
        }
    }

    /// <summary>
    /// 尝试从当前位置读取一个16位的短整形（原子数据）数据
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool TryRead(out T value)
    {
        lock (_sync)
        {
            if (Position == Length)
            {
                value = default;
                return false;
            }

            // The element at Position is consumed and Position then advances by one.
            value = _buffer[Position];
            Position++;
            return true;
        }
    }

    /// <summary>
    /// 尝试从当前位置读取一个16位的短整形数据，并初始化bitStream实例
    /// </summary>
    /// <param name="bitStream"></param>
    /// <returns></returns>
    public bool TryRead(out TBitMemoryStream bitStream)
    {
        lock (_sync)
        {
            // The inner TryRead takes the same lock again, which is allowed because Monitor locks
            // are re-entrant on the same thread.
            if (TryRead(out T value))
            {
                bitStream = new TBitMemoryStream();
                bitStream.Init(value);
                return true;
            }

            // On an empty remainder, no bit stream is created and Position stays where it was.
            bitStream = default;
            return false;
        }
    }

    /// <summary>
    /// 从此流中读取一个原子类型数据块并将数据写入缓冲区
    /// </summary>
    public int Read(T[] buffer, int offset, int count)
    {
        lock (_sync)
        {
            var len = Length - Position;
            // The copy is limited to the elements left before Length. For example, Length 10,
            // Position 7 and count 5 copy 3 elements.
            var ret = len < count ? (int)len : count;
            Array.Copy(_buffer, Position, buffer, offset, ret);
            Position += ret;
            return ret;
        }
    }

    /// <summary>
    /// 写入一个原子类型数据
    /// </summary>
    /// <param name="value"></param>
    public void Write(T value)
    {
        lock (_sync)
        {
            // Only capacity is checked here. Length follows through the Position setter once
            // Position moves past it.
            if (Position + 1 > _buffer.Length)
            {
                ExpandCapacity(Position + 1);
            }

            _buffer[Position] = value;
            Position++;
        }
    }

    /// <summary>
    /// 使用从缓冲区读取的数据将一个原子类型数据块写入此流
    /// </summary>
    /// <param name="buffer">包含要写入此流的数据的原子类型数组。</param>
    /// <param name="offset"><paramref name="buffer"/> 中从零开始的字节偏移量，从此处开始将字节复制到该流。</param>
    /// <param name="count">最多写入此流的原子类型数。</param>
    public void Write(T[] buffer, int offset, int count)
    {
        lock (_sync)
        {
            if (Position + count > _buffer.Length)
            {
                ExpandCapacity(Position + count);
            }

            Array.Copy(buffer, offset, _buffer, Position, count);
            Position += count;
        }
    }

    /// <summary>
    /// 读取一个原子数据，通过一个动作委托来获得操作该原子数据的权力，并将动作操作后的原子数据写回目标位置。
    /// </summary>
    public void Write(Action<TBitMemoryStream> action)
    {
        Check.NotNull(action, nameof(action));
        lock (_sync)
        {
            var bitStream = new TBitMemoryStream();
            // The word at the current position (default(T) past the buffer's end) is loaded into a
            // bit view, changed by the action, and written back to the same slot. This advances
            // Position by one.
            bitStream.Init(Position < _buffer.Length ? _buffer[Position] : default);
            action(bitStream);
            Write(bitStream.Value);
        }
    }

    /// <summary>
    /// 将该内存流转换为数组
    /// </summary>
    /// <returns></returns>
    public T[] ToArray()
    {
        lock (_sync)
        {
            // Only the logical Length is copied, never the spare capacity.
            var ret = new T[Length];
            Array.Copy(_buffer, ret, Length);
            return ret;
        }
    }
}
