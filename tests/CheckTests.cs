/*
 * Exercises the Check guard helpers. Each helper returns its argument unchanged on success, and on
 * failure throws an argument exception whose exact type shows which rule failed: null, length,
 * assignability or range. Length bounds are given as the maximum and then the minimum, and range
 * bounds are inclusive unless a flag excludes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class CheckTests
    {
        [Fact]
        public void GoodValuesComeBackUnchanged()
        {
            var list = new List<int> { 1 };

            Assert.Same(list, Check.NotNull(list, "list"));
            Assert.Same(list, Check.NotNull(list, "list", "message"));
            // The two numbers are the maximum and the minimum length, so 3 and 3 accept exactly
            // three characters.
            Assert.Equal("abc", Check.NotNull("abc", "s", 3, 3));
            Assert.Equal(" a ", Check.NotNullOrWhiteSpace(" a ", "s", 3));
            Assert.Equal("a", Check.NotNullOrEmpty("a", "s", 1, 1));
            Assert.Same(list, Check.NotNullOrEmpty(list, "list"));
            Assert.Equal(typeof(MemoryStream), Check.AssignableTo<Stream>(typeof(MemoryStream), "t"));
            // Length lets null through when no minimum is given, and returns it.
            Assert.Null(Check.Length(null, "s", 5));
            Check.Range("v", 5, 0, 15);
            Check.RangeMin("v", 0, 0);
            Check.RangeMax("v", 15, 15);
        }

        [Fact]
        public void NullAndLengthRulesThrow()
        {
            Assert.Throws<ArgumentNullException>(() => Check.NotNull<object>(null, "o"));
            Assert.StartsWith("why", Assert.Throws<ArgumentNullException>(() => Check.NotNull<object>(null, "o", "why")).Message);
            // Null with length bounds throws exactly ArgumentException, not ArgumentNullException,
            // because Assert.Throws matches the exact type.
            Assert.Throws<ArgumentException>(() => Check.NotNull(null, "s", 5, 1));
            Assert.Throws<ArgumentException>(() => Check.NotNull("abcd", "s", 3));
            Assert.Throws<ArgumentException>(() => Check.NotNull("a", "s", 3, 2));
            // A minimum of zero accepts the empty string.
            Assert.Equal("", Check.NotNull("", "s", 3, 0));
            Assert.Throws<ArgumentException>(() => Check.NotNullOrWhiteSpace("  ", "s"));
            Assert.Throws<ArgumentException>(() => Check.NotNullOrEmpty("", "s"));
            Assert.Throws<ArgumentException>(() => Check.NotNullOrEmpty(new List<int>(), "list"));
            Assert.Throws<ArgumentException>(() => Check.Length(null, "s", 5, 1));
            Assert.Throws<ArgumentException>(() => Check.Length("abcdef", "s", 5));
        }

        [Fact]
        public void AssignableToNamesTheBaseTypeWithItsAssembly()
        {
            var ex = Assert.Throws<ArgumentException>(() => Check.AssignableTo<Stream>(typeof(string), "t"));

            // The message ends with the target's full name and assembly short name, in the form
            // GetFullNameWithAssemblyName builds.
            Assert.EndsWith("should be assignable to the System.IO.Stream, System.Private.CoreLib!", ex.Message);
            Assert.Throws<ArgumentNullException>(() => Check.AssignableTo<Stream>(null, "t"));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void RangeHonoursEachBoundFlag(bool includeMin, bool includeMax)
        {
            // Value 0 sits on the minimum and 15 on the maximum, so each passes only when its
            // bound is included; 7 always passes and 16 always throws.
            AssertBound(includeMin, () => Check.Range("v", 0, 0, 15, includeMin, includeMax));
            AssertBound(includeMax, () => Check.Range("v", 15, 0, 15, includeMin, includeMax));
            Check.Range("v", 7, 0, 15, includeMin, includeMax);
            Assert.Throws<ArgumentOutOfRangeException>(() => Check.Range("v", 16, 0, 15, includeMin, includeMax));
        }

        [Fact]
        public void RangeMinAndRangeMaxRefuseAnExcludedBound()
        {
            // Excluding the bound turns a value equal to it into an error, and values beyond it
            // throw either way.
            Assert.Throws<ArgumentOutOfRangeException>(() => Check.RangeMin("v", 0, 0, false));
            Assert.Throws<ArgumentOutOfRangeException>(() => Check.RangeMin("v", -1, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => Check.RangeMax("v", 15, 15, false));
            Assert.Throws<ArgumentOutOfRangeException>(() => Check.RangeMax("v", 16, 15));
        }

        /// <summary>
        /// Runs the check expecting success when the bound is included, and an
        /// ArgumentOutOfRangeException when it is not.
        /// </summary>
        private static void AssertBound(bool included, Action check)
        {
            if (included)
            {
                check();
            }
            else
            {
                Assert.Throws<ArgumentOutOfRangeException>(check);
            }
        }
    }
}
