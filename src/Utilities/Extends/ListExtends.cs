/*
 * Peek on an empty List<T> throws, so callers check IsEmpty first.
 */
using System.Collections.Generic;

namespace AlriLin.Utilities.Extends
{
    /// <summary>
    /// Treats an IList as a stack whose head is index 0.
    /// </summary>
    public static class ListExtends
    {
        public static void AddHead<T>(this IList<T> list, T item) => list.Insert(0, item);

        public static void AddTail<T>(this IList<T> list, T item) => list.Add(item);

        public static T Peek<T>(this IList<T> list) => list[0];

        /// <summary>
        /// Remove drops only the first match and returns false when the item is absent, so a
        /// missing item is simply inserted at the head.
        /// </summary>
        public static void MoveHead<T>(this IList<T> list, T item)
        {
            list.Remove(item);
            list.Insert(0, item);
        }

        public static bool IsEmpty<T>(this IList<T> list) => list.Count == 0;
    }
}
