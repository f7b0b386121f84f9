/*
 * Builds two identical folder trees under a random temporary root and checks that CompareUtils
 * judges files and folders by content and by relative name, subfolders included. xUnit creates a
 * new instance for each test, so every test starts from fresh copies, and Dispose deletes the root
 * recursively.
 */
using System;
using System.IO;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class CompareTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _left;
        private readonly string _right;

        public CompareTests()
        {
            _left = Path.Combine(_root, "left");
            _right = Path.Combine(_root, "right");
            foreach (var folder in new[] { _left, _right })
            {
                Directory.CreateDirectory(Path.Combine(folder, "sub"));
                File.WriteAllBytes(Path.Combine(folder, "a.bin"), new byte[] { 1, 2, 3 });
                File.WriteAllBytes(Path.Combine(folder, "sub", "b.bin"), new byte[] { 4 });
            }
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void FoldersCompareByContent()
        {
            Assert.True(CompareUtils.CompareFolder(_left, _right));
            Assert.True(CompareUtils.Compare(new byte[] { 1 }, new byte[] { 1 }));
            // Opening a.bin for writing and closing it at once leaves its bytes unchanged, so only
            // the later edit to sub/b.bin makes the trees differ.
            new FileStream(Path.Combine(_left, "a.bin"), FileMode.Open, FileAccess.Write, FileShare.None).Dispose();

            File.WriteAllBytes(Path.Combine(_right, "sub", "b.bin"), new byte[] { 5 });

            Assert.False(CompareUtils.CompareFolder(_left, _right));
            Assert.False(CompareUtils.Compare(Path.Combine(_left, "sub", "b.bin"), Path.Combine(_right, "sub", "b.bin")));
            Assert.False(CompareUtils.Compare(new byte[] { 1 }, new byte[] { 1, 0 }));
        }

        [Fact]
        public void MissingRenamedOrExtraFilesCompareUnequal()
        {
            var leftFile = Path.Combine(_left, "a.bin");
            var rightFile = Path.Combine(_right, "a.bin");
            var renamed = Path.Combine(_right, "c.bin");

            // An extra file on one side makes the lists unequal even though a.bin matches.
            Assert.False(CompareUtils.CompareFiles(new[] { leftFile }, new[] { rightFile, renamed }));
            File.Move(rightFile, renamed);
            // After the rename the bytes still match but the names differ, which compares unequal;
            // deleting the file then leaves one missing, which is also unequal.
            Assert.False(CompareUtils.CompareFiles(new[] { leftFile }, new[] { renamed }));
            Assert.False(CompareUtils.CompareFolder(_left, _right));
            File.Delete(renamed);
            Assert.False(CompareUtils.CompareFolder(_left, _right));
        }
    }
}
