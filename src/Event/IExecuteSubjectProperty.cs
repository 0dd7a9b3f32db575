/*
 * Exposes the IObserver used to push TArgs values into a subject.
 */
using System;

namespace AlriLin.Event
{
    public interface IExecuteSubjectProperty<TArgs>
    {
        IObserver<TArgs> Observer();
    }
}
