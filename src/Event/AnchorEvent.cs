/*
 * Publishes a keyed value through the inherited Bus. One ValueEvent is reused, and its key is
 * fixed at construction.
 */
using System;
using UnityEngine;

namespace AlriLin.Event
{
    public class AnchorEvent<T1, T2> : PublicEvent<T1, T2> where T1 : struct
    {
        const string CallerTitle = "AnchorEvent";
        readonly ValueEvent<T1, T2> _valueEvent = new ValueEvent<T1, T2>();

        public AnchorEvent(T1 key)
        {
            _valueEvent.Key = key;
        }

        public void Publish(T2 argument, bool doLoging = true)
        {
            // The same ValueEvent instance is published every time. A subscriber that keeps a
            // reference to it will see Argument change on later publishes.
            _valueEvent.Argument = argument;

            if (doLoging)
            {
                Loging(CallerTitle, _valueEvent, 3);
            }

            Bus.Publish<IValueEventAnchor<T1, T2>>(_valueEvent);
        }

        public IObservable<IValueEventAnchor<T1, T2>> ReceiveAsObservable
        {
            get { return Bus.ReceiveAsObservable<IValueEventAnchor<T1, T2>>(); }
        }
    }
}
