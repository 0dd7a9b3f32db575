/*
 * Tests the type without throwing: a null or mismatched object gives (false, default(T)).
 */
namespace AlriLin.Utilities.Extends
{
    public static class ObjectExtends
    {
        public static (bool IsSuccess, T Result) ToCast<T>(object obj)
        {
            return obj is T result ? (true, result) : (false, default(T));
        }
    }
}
