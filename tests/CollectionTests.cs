/*
 * Tests the collection, dictionary and object helpers through their return values: which items
 * were added or removed, what a lookup gives for a missing key, and when a factory or action runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void AddIfNotContainsAndRemoveAll()
        {
            ICollection<int> list = new List<int> { 1, 2 };

            Assert.True(list.AddIfNotContains(3));
            Assert.False(list.AddIfNotContains(2));
            // RemoveAll returns the removed items, here 2 and 3 out of {1, 2, 3}, which leaves {1}
            // for the next call.
            Assert.Equal(new[] { 2, 3 }, list.RemoveAll(x => x > 1));
            list.RemoveAll(new[] { 1 });
            Assert.True(list.IsNullOrEmpty());
            Assert.True(((ICollection<int>)null).IsNullOrEmpty());
        }

        [Fact]
        public void RepeatedItemsAreAddedOnceAndTheFactoryRunsOnlyWithoutAMatch()
        {
            ICollection<int> list = new List<int> { 1 };
            var calls = 0;

            // Only one 2 is added: 1 is already present, and the second 2 matches the first once
            // it is in the list.
            Assert.Equal(new[] { 2 }, list.AddIfNotContains(new[] { 1, 2, 2 }));
            // A match exists, so false comes back and the factory never runs, as the zero count
            // shows.
            Assert.False(list.AddIfNotContains(x => x == 2, () => { calls++; return 9; }));
            Assert.Equal(0, calls);
            Assert.True(list.AddIfNotContains(x => x == 5, () => { calls++; return 5; }));
            Assert.Equal(new[] { 1, 2, 5 }, list);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void GetOrDefaultAndGetOrAdd()
        {
            var dictionary = new Dictionary<string, int> { ["a"] = 1 };
            // The same data is reached through four static types, so each GetOrDefault call binds
            // for that type; a missing key gives default(int), which is 0.
            IDictionary<string, int> iDictionary = dictionary;
            IReadOnlyDictionary<string, int> readOnly = dictionary;
            var concurrent = new ConcurrentDictionary<string, int>(dictionary);

            Assert.Equal(1, dictionary.GetOrDefault("a"));
            Assert.Equal(0, dictionary.GetOrDefault("b"));
            Assert.Equal(1, iDictionary.GetOrDefault("a"));
            Assert.Equal(0, readOnly.GetOrDefault("b"));
            Assert.Equal(1, concurrent.GetOrDefault("a"));
            Assert.Equal(0, concurrent.GetOrDefault("b"));

            // The key-based factory receives the key, so "bb" maps to its length, 2.
            Assert.Equal(2, iDictionary.GetOrAdd("bb", k => k.Length));
            Assert.Equal(3, iDictionary.GetOrAdd("c", () => 3));
            Assert.Equal(3, dictionary["c"]);
        }

        [Fact]
        public void GetOrAddDoesNotCallTheFactoryForAPresentKey()
        {
            IDictionary<string, int> dictionary = new Dictionary<string, int> { ["a"] = 0 };

            // The factory would throw if it were called, so the test passing shows it runs only
            // for absent keys.
            Assert.Equal(0, dictionary.GetOrAdd("a", () => throw new InvalidOperationException()));
        }

        [Fact]
        public void ObjectAndValueHelpers()
        {
            var id = Guid.NewGuid();
            var source = new[] { 1, 2 };
            var copy = source.Clone<int>();
            // Changing the source after Clone leaves the copy at {1, 2}, so the clone does not
            // share the array.
            source[0] = 9;

            Assert.Equal(42, "42".To<int>());
            Assert.Equal(1.5, "1.5".To<double>());
            Assert.Equal(id, id.ToString().To<Guid>());
            Assert.Equal("s", ((object)"s").As<string>());
            Assert.True(2.IsIn(1, 2));
            Assert.False(3.IsIn(new List<int> { 1, 2 }));
            // IsBetween includes both ends: 1 and 3 pass for the range 1 to 3, and 4 does not.
            Assert.True(1.IsBetween(1, 3));
            Assert.True(3.IsBetween(1, 3));
            Assert.False(4.IsBetween(1, 3));
            Assert.Equal(4, 2.If(true, x => x * 2));
            Assert.Equal(2, 2.If(false, x => x * 2));
            Assert.Equal(new[] { 1, 2 }, copy);

            var seen = new List<int>();
            // The action overload runs the action and then returns the original value, 5.
            Assert.Equal(5, 5.If(true, x => { seen.Add(x); }));
            Assert.Equal(new[] { 5 }, seen);
        }
    }
}
