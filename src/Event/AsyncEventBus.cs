/*
 * Wraps a UniRx async message broker for one message type T; publishing returns an observable that
 * finishes after every registered receiver's observable has finished.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
	public class AsyncEventBus<T> : IReadOnlyAsyncEventBus<T>
	{
		IAsyncMessageBroker AsyncMessageBroker { get; } = new AsyncMessageBroker();

		public IObservable<Unit> PublishAsyncAsObservable(T message)
			=> AsyncMessageBroker.PublishAsync(message);
		public IDisposable Recieve(Func<T, IObservable<Unit>> asyncMessageReceiver)
        => AsyncMessageBroker.Subscribe(asyncMessageReceiver);
    }
}
