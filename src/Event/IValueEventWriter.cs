/*
 * Key-argument pair where both the key and the argument can be set.
 */
namespace AlriLin.Event
{
    public interface IValueEventWriter<T1, T2>
    {
        T1 Key { get; set; }

        T2 Argument { get; set; }
    }
}
