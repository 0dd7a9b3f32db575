/*
 * Read-only key-argument pair; both type parameters are covariant, so wider types can be assigned.
 */
namespace AlriLin.Event
{
    public interface IValueEventReader<out T1, out T2>
    {
        T1 Key { get; }

        T2 Argument { get; }
    }
}
