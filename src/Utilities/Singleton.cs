/*
 * Holds one T, created by the static initializer; the constructor calls the overridable Init hook.
 */
namespace AlriLin.Utilities
{
    public class Singleton<T> where T : class, new()
    {
        public static readonly T Instance = new T();

        protected Singleton()
        {
            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
