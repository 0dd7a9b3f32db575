/*
 * Runs the action count times, passing 0 through count−1; a zero or negative count runs nothing.
 */
using System;

namespace AlriLin.Utilities.Extends
{
    public static class IntExtends
    {
        public static void Times(this int count, Action<int> action)
        {
            for (var i = 0; i < count; i++)
            {
                action(i);
            }
        }
    }
}
