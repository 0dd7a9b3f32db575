/*
 * Declares an attribute that marks a field read-only and one that lists the types a class depends
 * on, plus a helper that reads a single attribute from a type.
 */
using System;
using UnityEngine;
namespace AlriLin.Utilities.Attribute
{
    /// <summary>
    /// フィールドを読み取り専用にできます。
    /// </summary>
    public class ReadOnlyFieldAttribute : PropertyAttribute { }

    /// <summary>
    /// 型から属性値を取得できます
    /// </summary>
    public static class CustomAttributer
    {
        public static T GetAttribute<T>(Type t) where T : System.Attribute
        {
            // Returns null when the type lacks the attribute; GetCustomAttribute throws
            // AmbiguousMatchException if several are applied.
            return (T)System.Attribute.GetCustomAttribute(t, typeof(T));
        }
    }

    /// <summary>
    /// 依存関係を明示できます。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DependentAttribute : PropertyAttribute
    {
        public Type[] DependentTypes { get; private set; }

        public DependentAttribute(params Type[] type)
        {
            DependentTypes = type;
        }
    }
}
