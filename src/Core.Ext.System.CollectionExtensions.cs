/*
 * Extension methods for collections and sequences: null-or-empty tests, running an action on each
 * element, adding items only when they are absent, and removing items picked by a predicate or
 * listed by the caller. The add helpers decide with the collection's own Contains or a caller
 * predicate and report what they added. The remove helpers call Remove once for each item they
 * pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> source)
        {
            // Reads Count instead of enumerating. For an argument typed as ICollection<T>, C#
            // picks this overload over the IEnumerable<T> one because it is more specific.
            return source == null || !(source.Count > 0);
        }

        /// <summary>
        /// 判断序列是否为null或不含任何元素
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            // Any stops at the first element, so a long or lazy sequence is not walked in full.
            return source == null || !source.Any();
        }

        /// <summary>
        /// 按顺序对序列中的每个元素执行指定动作
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static bool AddIfNotContains<T>(this ICollection<T> source, T item)
        {
            Check.NotNull(source, nameof(source));

            if (source.Contains(item))
            {
                return false;
            }

            source.Add(item);
            return true;
        }

        public static IEnumerable<T> AddIfNotContains<T>(this ICollection<T> source, IEnumerable<T> items)
        {
            Check.NotNull(source, nameof(source));

            // Collects only the items actually inserted, and source grows as the loop runs. So an
            // item already present is skipped, and so is a repeat within items; e.g. source {1,2}
            // with items {2,3,3} adds 3 once and returns [3].
            var addedItems = new List<T>();
            foreach (var item in items)
            {
                if (source.Contains(item))
                {
                    continue;
                }

                source.Add(item);
                addedItems.Add(item);
            }

            return addedItems;
        }

        public static bool AddIfNotContains<T>(this ICollection<T> source, Func<T, bool> predicate, Func<T> itemFactory)
        {
            Check.NotNull(source, nameof(source));
            Check.NotNull(predicate, nameof(predicate));
            Check.NotNull(itemFactory, nameof(itemFactory));

            // The factory runs only when no existing element matches, so it is not called when
            // false is returned.
            if (source.Any(predicate))
            {
                return false;
            }

            source.Add(itemFactory());
            return true;
        }

        public static IList<T> RemoveAll<T>(this ICollection<T> source, Func<T, bool> predicate)
        {
            // ToList captures the matches first, because removing from source while the Where
            // query still enumerates it would change the collection during its own enumeration.
            var items = source.Where(predicate).ToList();

            foreach (var item in items)
            {
                source.Remove(item);
            }

            return items;
        }

        public static void RemoveAll<T>(this ICollection<T> source, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // Remove is called once for each listed item, so an item listed twice gets two
                // removal attempts.
                source.Remove(item);
            }
        }
    }
}
