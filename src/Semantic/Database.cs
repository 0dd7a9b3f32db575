/*
 * Base for managers with a static Instance, which is fetched from a Binder on each access. Each
 * closed Database<T> has its own Binder.
 */
namespace AlriLin.Semantic
{
    using DI;

    public abstract class Database<T> : BaseManager
        where T : BaseManager
    {
        public static T Instance => Binder.AutomaticFetchOfManager<T>();
        
        private static readonly Binder Binder = new Binder();
    }
}
