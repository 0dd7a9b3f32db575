/*
 * Registers a receiver that maps each message to an IObservable<Unit>, and returns an IDisposable.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
    public interface IReadOnlyAsyncEventBus<out T>
    {
        IDisposable Recieve(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }
}
