/*
 * Sequence helpers: a lazy depth-first tree flattening and null-safe emptiness checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RallaRex.Infrastructure
{
    public static class EnumerableExtensionMethod
    {
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> getChildren)
        {
            // An explicit stack replaces recursion, and each item is yielded before its children.
            // Pushing reverses the order, so roots A, B yield B's whole subtree before A.
            var stack = new Stack<T>();

            foreach (var item in items)
            {
                stack.Push(item);
            }

            while (stack.Count > 0)
            {
                var current = stack.Pop();
                yield return current;

                var children = getChildren(current);
                // A null child list marks a leaf. There is no visited set, so an item reachable
                // along two paths is yielded twice.
                if (children == null)
                {
                    continue;
                }

                foreach (var child in children)
                {
                    stack.Push(child);
                }
            }
        }

        [DebuggerStepThrough]
        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection != null && collection.Any();
        }

        [DebuggerStepThrough]
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection == null || collection.Any() == false;
        }
    }
}
