/*
 * Keeps one Func<T> per type T, created once when that generic type is first used.
 */
using System;

namespace AlriLin.Utilities {
	public static class GenericCache<T> {

		public static Func<T> Cache = ReflectionUtilities.CreateDynamicConstructorExpression<T>();
	}
}
