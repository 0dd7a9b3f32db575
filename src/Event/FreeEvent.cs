/*
 * Publishes key/argument pairs as ValueEvent messages on the static bus inherited from
 * PublicEvent, logging each one first unless doLoging is false.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
	public class FreeEvent<T1, T2> : PublicEvent<T1, T2>
	{
		const string CallerTitle = "FreeEvent";
		public void Publish(T1 key, T2 argument, bool doLoging = true)
		{
			var valueEvent = new ValueEvent<T1, T2>(key, argument);
			if (doLoging) { Loging(CallerTitle, valueEvent); }
			Bus.Publish(valueEvent);
		}
		public IObservable<ValueEvent<T1, T2>> ReceiveAsObservable => Bus.ReceiveAsObservable<ValueEvent<T1, T2>>();
	}
}
