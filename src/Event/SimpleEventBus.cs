/*
 * Untyped wrapper over one UniRx message broker; a message reaches only receivers subscribed with
 * the same type argument.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
	public class SimpleEventBus
	{
		IMessageBroker MessageBroker { get; } = new MessageBroker();
		public void Publish<T>(T message)
			=> MessageBroker.Publish(message);
		public IObservable<T> ReceiveAsObservable<T>()
			=> MessageBroker.Receive<T>();
	}
}
