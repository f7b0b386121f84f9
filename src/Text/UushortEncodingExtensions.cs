namespace System.Text
{
    /// <summary>
    /// ASCII编码的扩充类
    /// </summary>
    public static class UushortEncodingExtensions
    {
        /// <summary>
        /// 将字符串转换为无符号补码类型
        /// </summary>
        /// <param name="str">字符串对象</param>
        /// <param name="encoding">编码</param>
        /// <param name="paddingChar">填充长度为偶数的字符</param>
        /// <returns>返回无符号的补码类型</returns>
        public static UInt16[] GetUShorts(this string str, Encoding encoding = null, char paddingChar = ' ')
        {
            // Without expectedLength, the word count follows from the string alone. With ASCII
            // that is the length rounded up to even, then halved.
            return ShortEncodingExtensions.GetShorts(str, encoding, paddingChar).ToUShorts();
        }

        /// <summary>
        /// 将无符号补码类型集合转换为字符串
        /// </summary>
        /// <param name="ushortBuffer">无符号补码类型集合</param>
        /// <param name="encoding">编码方式（默认为Encoding.ASCII）</param>
        /// <param name="isTrimEnd">是否移除后面的设置</param>
        /// <param name="trimChar">移除后面多余的字符的字符</param>
        /// <returns>返回一个字符串</returns>
        public static unsafe string GetString(this UInt16[] ushortBuffer, Encoding encoding = null, bool isTrimEnd = true, char trimChar = ' ')
        {
            // A null or empty buffer gives an empty string.
            if (ushortBuffer == null || ushortBuffer.Length == 0)
                return string.Empty;
            encoding = encoding ?? Encoding.ASCII;
            fixed (UInt16* p = ushortBuffer)
            {
                // This reads the layout GetUShorts writes, so an ASCII round trip returns the
                // original string, except for trailing trimChar characters when isTrimEnd is true.
                var str = encoding.GetString((byte*)p, ushortBuffer.Length * 2);
                return isTrimEnd ? str.TrimEnd(trimChar) : str;
            }
        }
    }
}
