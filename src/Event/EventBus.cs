/*
 * Typed wrapper over a private UniRx message broker: Publish pushes a T to every current
 * ReceiveAsObservable subscriber.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
	public class EventBus<T>
	{
		IMessageBroker MessageBroker { get; } = new MessageBroker();
		public void Publish(T message)
			=> MessageBroker.Publish(message);
		public IObservable<T> ReceiveAsObservable()
			=> MessageBroker.Receive<T>();
	}
}
