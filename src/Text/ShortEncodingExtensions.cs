/*
 * Packs the encoded bytes of a string into an Int16 array, two bytes per element, with a raw
 * memory copy, and decodes such an array back. GetShorts pads the text to an even length and
 * optionally to a fixed element count. GetString reinterprets the array as bytes in memory order,
 * decodes them and trims the trailing padding character, so on one machine it reverses GetShorts.
 */
using System.Runtime.InteropServices;

namespace System.Text
{
    /// <summary>
    /// ASCII编码的扩充类
    /// </summary>
    public static class ShortEncodingExtensions
    {
        /// <summary>
        /// 将字符串转换为补码
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="encoding">编码</param>
        /// <param name="paddingChar">长度填充字符</param>
        /// <param name="expectedLength">期望的长度（防止因编码问题多余字符产生，最终需要为期望的长度）</param>
        /// <returns>返回补码类型数组</returns>
        public static unsafe Int16[] GetShorts(this string str, Encoding encoding = null, char paddingChar = ' ', int? expectedLength = default)
        {
            // A null string is treated as empty, and with no expectedLength it yields an empty
            // array.
            str = str ?? string.Empty;
            encoding = encoding ?? Encoding.ASCII;

            // This pads the character count, not the byte count. With ASCII, "ABC" becomes "ABC "
            // and gives 4 bytes, which is 2 elements.
            if (str.Length % 2 == 1)
            {
                //需要把参数填充到偶数长度
                str += paddingChar.ToString();
            }

            // With a multi-byte encoding the byte count can still be odd; the division by 2 below
            // then drops the last byte.
            var bytes = encoding.GetBytes(str);

            // expectedLength counts Int16 elements, not bytes. For "AB" with expectedLength 3, the
            // buffer is 6 bytes: 0x41 0x42 followed by four spaces. More encoded bytes than
            // expectedLength*2 makes Array.Copy throw ArgumentException.
            if (expectedLength.HasValue)
            {
                //补上其他的长度的占位
                var tmpBuffer = new byte[expectedLength.Value * 2];
                Array.Copy(bytes, tmpBuffer, bytes.Length);
                var extraData = encoding.GetBytes(new[] { paddingChar });
                // Fills the gap after the copied bytes by repeating the encoded padding character.
                for (var index = bytes.Length; index < tmpBuffer.Length; index += extraData.Length)
                {
                    for (var j = 0; j < extraData.Length; j++)
                    {
                        tmpBuffer[index + j] = extraData[j];
                    }
                }

                bytes = tmpBuffer;
            }

            //新建short类型的数组
            var result = new Int16[bytes.Length / 2];
            // Returns early so that an empty array is never pinned.
            if (result.Length == 0) return result;

            // Marshal.Copy reads result.Length*2 bytes in native byte order; on a little-endian
            // machine "AB" becomes the single value 0x4241.
            fixed (byte* p = bytes)
            {
                //复制byte[]到short[]
                Marshal.Copy(new IntPtr(p), result, 0, result.Length);
                return result;
            }
        }

        /// <summary>
        /// 将补码类型集合转换为字符串
        /// </summary>
        /// <param name="shortBuffer">补码集合类型</param>
        /// <param name="encoding">编码方式（默认为Encoding.ASCII）</param>
        /// <param name="isTrimEnd">是否移除后面的设置</param>
        /// <param name="trimChar">移除后面多余的字符的字符</param>
        /// <returns>返回一个字符串</returns>
        public static unsafe string GetString(this Int16[] shortBuffer, Encoding encoding = null, bool isTrimEnd = true, char trimChar = ' ')
        {
            // A null or empty buffer gives an empty string.
            if (shortBuffer == null || shortBuffer.Length == 0)
                return string.Empty;
            encoding = encoding ?? Encoding.ASCII;
            fixed (Int16* p = shortBuffer)
            {
                // Treats the Int16 array as Length*2 raw bytes in memory order, matching the
                // layout GetShorts produced.
                var str = encoding.GetString((byte*)p, shortBuffer.Length * 2);
                // Removes only trailing trimChar, which strips the padding GetShorts added but
                // also any real trailing spaces in the original text; zero bytes stay unless
                // trimChar is '\0'.
                return isTrimEnd ? str.TrimEnd(trimChar) : str;
            }
        }

    }
}
