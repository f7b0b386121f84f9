/*
 * A growable in-memory buffer of elements of any type, read and written through a shared position
 * like a stream. Length marks the end of the data written or sought to, while the backing array
 * may be larger. Writes and seeks past the array grow it through ExpandCapacity, which makes the
 * new array 20% larger than the requested size and copies the old contents. Seek, TryRead, Read,
 * both Write overloads and ToArray take the same lock. Every position change goes through the
 * Position setter, which also moves Length forward when the position passes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.IO
{
    public class MemoryStream<T>
    {
        private T[] _buffer;
        private readonly object _lock = new object();
        private long _position = 0;

        public MemoryStream()
        {
            // Starts with 4096 slots; Length stays 0 until something is written or sought.
            _buffer = new T[4096];
        }

        public MemoryStream(IEnumerable<T> buffer)
        {
            _buffer = buffer.ToArray();
        }

        /// <summary>
        /// 无用
        /// </summary>
        [Obsolete("无限容量")]
        public long Capacity { get; set; }

        public long Length { get; private set; }

        public long Position
        {
            get => _position;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Position), value, "Position不能为负数");
                }

                // A position equal to the array length is allowed without growth, since it points
                // just past the last slot.
                if (value > _buffer.Length)
                {
                    ExpandCapacity(value);
                }

                _position = value;

                // 变更 Length
                if (Length < _position)
                {
                    Length = _position;
                }
            }
        }

        /// <summary>
        /// 扩容
        /// </summary>
        private void ExpandCapacity(long newLength)
        {
            // E.g. a request for 4097 gives Math.Ceiling(4916.4) = 4917 slots. The old array is
            // copied in full, so existing data keeps its indices.
            var newBuffer = new T[(long)Math.Ceiling(newLength * 1.2)];
            Array.Copy(_buffer, newBuffer, _buffer.Length);
            _buffer = newBuffer;
        }

        /// <summary>
        /// Seek
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public long Seek(long offset, SeekOrigin loc)
        {
            lock (_lock)
            {
                long tmpPosition = 0;
                switch (loc)
                {
                    case SeekOrigin.Begin:
                        {
                            tmpPosition = offset;
                            break;
                        }
                    case SeekOrigin.Current:
                        {
                            tmpPosition = Position + offset;
                            break;
                        }
                    case SeekOrigin.End:
                        {
                            tmpPosition = Length + offset;
                            break;
                        }
                    default:
                        break;
                }

                // Negative targets are rejected before Position is touched, so a failed seek
                // leaves both position and length unchanged.
                if (tmpPosition < 0)
                {
                    throw new ArgumentOutOfRangeException("offset");
                }

                Position = tmpPosition;

                // update Length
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

        public bool TryRead(out T value)
        {
            lock (_lock)
            {
                // A position equal to Length means no written data remains, so default(T) is
                // returned with false.
                if (Position == Length)
                {
                    value = default(T);
                    return false;
                }

                value = _buffer[Position];
                Position++;
                return true;
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer">要读取到的结果集</param>
        /// <param name="offset">结果集中的开始写入位</param>
        /// <param name="count">要从流中读取的字节数。</param>
        public int Read(T[] buffer, int offset, int count)
        {
            lock (_lock)
            {
                int readCount;
                // Copies at most the elements between Position and Length; e.g. with Length 10,
                // Position 7 and count 5, it reads 3 elements and returns 3.
                var remainCount = Length - Position;
                if (remainCount < count)
                {
                    readCount = (int)remainCount;
                }
                else
                {
                    readCount = count;
                }

                Array.Copy(_buffer, Position, buffer, offset, readCount);
                Position += readCount;
                return readCount;
            }
        }

        /// <summary>
        /// 写入单元素
        /// </summary>
        public void Write(T value)
        {
            lock (_lock)
            {
                // Grows when the next slot lies at or past the array end; e.g. Position 4096 in a
                // 4096-slot array expands it to Ceiling(4097 * 1.2) = 4917 slots.
                if (Position + 1 > _buffer.Length)
                {
                    ExpandCapacity(Position + 1);
                }

                _buffer[Position] = value;

                // Moving through the setter also raises Length when writing at the end of the
                // data.
                Position += 1;
            }
        }

        /// <summary>
        /// 写入数组
        /// </summary>
        public void Write(T[] buffer, int offset, int count)
        {
            lock (_lock)
            {
                // Makes room for all count elements before copying, so the copy fits inside the
                // backing array.
                if (Position + count > _buffer.Length)
                {
                    ExpandCapacity(Position + count);
                }

                Array.Copy(buffer, offset, _buffer, Position, count);

                // As with the single-element write, the setter moves Length forward when the
                // written range passes it.
                Position += count;
            }
        }

        public T[] ToArray()
        {
            lock (_lock)
            {
                // Copies only the first Length elements and leaves out spare capacity beyond the
                // written data.
                var buf = new T[Length];
                Array.Copy(_buffer, buf, Length);
                return buf;
            }
        }
    }
}
