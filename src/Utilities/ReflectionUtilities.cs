/*
 * Builds and compiles a delegate that calls T's parameterless constructor; Expression.New throws
 * if a class T has none.
 */
using System;
using System.Linq.Expressions;

namespace AlriLin.Utilities
{
    public static class ReflectionUtilities
    {
        public static Func<T> CreateDynamicConstructorExpression<T>()
        {
            return Expression.Lambda<Func<T>>(Expression.New(typeof(T))).Compile();
        }
    }
}
