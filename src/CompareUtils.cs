/*
 * Decides whether byte arrays, files, file lists or folder trees hold the same content by
 * comparing MD5 hex strings. Folder comparison lists the files on both sides, requires the same
 * set of file names, then hashes the files pairwise by position.
 */
using System.IO;
using System.Linq;

namespace System
{
    public static class CompareUtils
    {
        /// <summary>
        /// Equal hash strings are taken as equal content.
        /// </summary>
        public static Boolean Compare(Byte[] data1, Byte[] data2)
        {
            return data1.GetMD5().Equals(data2.GetMD5());
        }

        public static Boolean Compare(String file1, String file2)
        {
            // FileShare.Read lets other readers keep the files open, and both streams are disposed
            // when the method returns.
            using var fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.Read);

            var md1 = fs1.GetMD5();
            var md2 = fs2.GetMD5();
            return md1.Equals(md2);
        }

        private static Boolean CompareFileNames(String[] files1, String[] files2)
        {
            if (files1.Length != files2.Length) return false;
            // Names are reduced to bare file names and sorted, so directory parts and input order
            // do not matter for this check.
            String names1 = String.Join(",", files1.Select(file => Path.GetFileName(file)).OrderBy(file => file));
            String names2 = String.Join(",", files2.Select(file => Path.GetFileName(file)).OrderBy(file => file));
            if (!names1.Equals(names2)) return false;
            return true;
        }

        public static Boolean CompareFiles(String[] files1, String[] files2)
        {
            if (!CompareFileNames(files1, files2)) return false;

            // Pairs entries by index, so the arrays are expected to list matching files at the
            // same positions.
            for (Int32 i = 0; i < files1.Length; i++)
            {
                if (!Compare(files1[i], files2[i])) return false;
            }
            return true;

        }

        public static Boolean CompareFolder(String path1, String path2, String searchPattern = "*", SearchOption searchOption = SearchOption.AllDirectories)
        {
            // Sorting full paths gives each side a stable order before the pairwise comparison.
            String[] files1 = Directory.GetFiles(path1, searchPattern, searchOption).OrderBy(f => f).ToArray();
            String[] files2 = Directory.GetFiles(path2, searchPattern, searchOption).OrderBy(f => f).ToArray();
            return CompareFiles(files1, files2);
        }



    }
}
