/*
 * Counts the characters of a string whose UTF-16 code unit lies in the inclusive range 0x4E00 to
 * 0x9FA5, checking one char at a time with IsChinese.
 */
namespace System.Text
{
    /// <summary>
    /// ChineseCharacter扩展类
    /// </summary>
    public static class ChineseCharacterExtensions
    {
        /// <summary>
        /// 判断字符是否为中文
        /// </summary>
        /// <param name="str">字符</param>
        /// <returns>是否中文</returns>
        public static bool IsChinese(this char str)
        {
            return 0x4e00 <= str && str <= 0x9fa5;
        }
        /// <summary>
        /// 获取中文个数
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>中文个数</returns>
        public static int GetChineseCount(this string str)
        {
            var count = 0;
            // Walks UTF-16 code units, so an empty string gives 0 and a null string makes foreach
            // throw NullReferenceException.
            foreach (var c in str)
            {
                if (c.IsChinese())
                {
                    count++;
                }
            }
            return count;
        }
    }
}
