// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): MessageBroker and AsyncMessageBroker.
using System;
using System.Collections.Generic;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IMessageBroker
    {
        void Publish<T>(T message);

        IObservable<T> Receive<T>();
    }

    // Messages are keyed by the exact type T.
    public class MessageBroker : IMessageBroker
    {
        /// <summary>
        /// UniRx's MessageBroker and AsyncMessageBroker each have a shared static Default instance,
        /// and MessageBroker is disposable there; this stub has neither.
        /// </summary>
        private readonly Dictionary<Type, object> _subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            RxSubjects.Subject<T> subject;
            lock (_subjects)
            {
                if (!_subjects.TryGetValue(typeof(T), out var found))
                {
                    return;
                }
                subject = (RxSubjects.Subject<T>)found;
            }
            subject.OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            lock (_subjects)
            {
                if (!_subjects.TryGetValue(typeof(T), out var found))
                {
                    found = new RxSubjects.Subject<T>();
                    _subjects.Add(typeof(T), found);
                }
                return System.Reactive.Linq.Observable.AsObservable((RxSubjects.Subject<T>)found);
            }
        }
    }

    public interface IAsyncMessageBroker
    {
        IObservable<Unit> PublishAsync<T>(T message);

        IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }

    // PublishAsync calls every receiver of T at once; its observable emits one Unit when all they returned have completed.
    public class AsyncMessageBroker : IAsyncMessageBroker
    {
        private readonly Dictionary<Type, object> _receivers = new Dictionary<Type, object>();

        public IObservable<Unit> PublishAsync<T>(T message)
        {
            Func<T, IObservable<Unit>>[] snapshot;
            lock (_receivers)
            {
                if (!_receivers.TryGetValue(typeof(T), out var found))
                {
                    return Observable.ReturnUnit();
                }
                snapshot = ((List<Func<T, IObservable<Unit>>>)found).ToArray();
            }
            if (snapshot.Length == 0)
            {
                return Observable.ReturnUnit();
            }
            var answers = new IObservable<Unit>[snapshot.Length];
            for (var i = 0; i < snapshot.Length; i++)
            {
                answers[i] = snapshot[i](message);
            }
            return Observable.WhenAll(answers).AsUnitObservable();
        }

        public IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver)
        {
            List<Func<T, IObservable<Unit>>> list;
            lock (_receivers)
            {
                if (!_receivers.TryGetValue(typeof(T), out var found))
                {
                    found = new List<Func<T, IObservable<Unit>>>();
                    _receivers.Add(typeof(T), found);
                }
                list = (List<Func<T, IObservable<Unit>>>)found;
                list.Add(asyncMessageReceiver);
            }
            return Disposable.Create(() =>
            {
                lock (_receivers)
                {
                    list.Remove(asyncMessageReceiver);
                }
            });
        }
    }
}
