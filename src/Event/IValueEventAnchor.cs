/*
 * Key-argument pair with a read-only key and a settable argument.
 */
using UniRx;

namespace AlriLin.Event
{
    public interface IValueEventAnchor<out T1, T2>
    {
        T1 Key { get; }

        T2 Argument { get; set; }
    }
}
