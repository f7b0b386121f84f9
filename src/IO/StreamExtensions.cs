using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace System.IO
{
    /// <summary>
    /// 数据流扩展
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// 获取数据流中所有数据的字节数组值
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] GetAllBytes(this Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                // Rewinds so that the whole stream is copied, whatever the caller's position. This
                // needs a seekable stream.
                stream.Position = 0;
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 异步获取数据流中所有数据的字节数组值
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<byte[]> GetAllBytesAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Rewinds for the same reason as GetAllBytes. CopyToAsync rewinds again.
                stream.Position = 0;
                await CopyToAsync(stream, memoryStream, cancellationToken);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// 异步复制到另外一个流
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="destination"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static Task CopyToAsync(this Stream stream, Stream destination, CancellationToken cancellationToken)
        {
            stream.Position = 0;
            // 81920 bytes is the Stream.CopyToAsync default buffer size. It is passed here only so
            // that the token can be given.
            return stream.CopyToAsync(destination, 81920, cancellationToken);
        }

        /// <summary>
        /// 写入一个64位整形数据
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static int WriteInt64(this Stream stream, long value)
        {
            // BitConverter uses the machine's byte order, so the 8 bytes follow platform
            // endianness.
            var bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }

        /// <summary>
        /// 读取一个64位整形数据
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static long ReadInt64(this Stream stream)
        {
            byte[] bytes = new byte[8];
            // Reads until all 8 bytes are in, and throws EndOfStreamException if the stream ends
            // first.
            stream.ReadExactly(bytes, 0, bytes.Length);
            return BitConverter.ToInt64(bytes, 0);
        }

        /// <summary>
        /// 写入一个32位整形数据
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static int WriteInt32(this Stream stream, int value)
        {
            var bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }

        /// <summary>
        /// 读取一个32位整形数据
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static int ReadInt32(this Stream stream)
        {
            byte[] bytes = new byte[4];
            stream.ReadExactly(bytes, 0, bytes.Length);
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// 计算数据流的MD5值
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static string GetMD5(this Stream stream)
        {
            using var md5 = new MD5CryptoServiceProvider();
            // ComputeHash reads from the current position to the end, so the stream is not rewound
            // here.
            var hash = BitConverter.ToString(md5.ComputeHash(stream));
            // BitConverter.ToString gives uppercase hex pairs joined by dashes. Removing the
            // dashes leaves 32 hex characters.
            return hash.Replace("-", "");
        }
    }
}
