/*
 * Walks up an item's Parent chain to the nearest ancestor of type T.
 */
using RallaRex.Interfaces;
using System;

namespace RallaRex.Infrastructure
{
    public static class UniqueItemExtensionMethods
    {
        public static T FindParent<T>(this IUniqueItem current) where T : class, IUniqueItem
        {
            while (true)
            {
                // The walk starts from the parent, so current itself never matches. Reaching the
                // root without a match throws.
                if (current.Parent is T parent)
                {
                    return parent;
                }

                if (current.Parent == null)
                {
                    throw new ArgumentNullException(nameof(T));
                }

                current = current.Parent;
            }
        }
    }
}
