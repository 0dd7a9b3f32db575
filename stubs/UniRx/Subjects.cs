// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): Subject, AsyncSubject and IConnectableObservable.
using System;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _inner = new RxSubjects.Subject<T>();

        public void OnNext(T value)
        {
            _inner.OnNext(value);
        }

        public void OnError(Exception error)
        {
            _inner.OnError(error);
        }

        public void OnCompleted()
        {
            _inner.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _inner.Subscribe(observer);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    public sealed class AsyncSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly RxSubjects.AsyncSubject<T> _inner = new RxSubjects.AsyncSubject<T>();

        public bool IsCompleted => _inner.IsCompleted;

        public void OnNext(T value)
        {
            _inner.OnNext(value);
        }

        public void OnError(Exception error)
        {
            _inner.OnError(error);
        }

        public void OnCompleted()
        {
            _inner.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _inner.Subscribe(observer);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    // Shows one connectable observable as both UniRx's and System.Reactive's kind.
    internal sealed class ConnectableObservable<T> : IConnectableObservable<T>, RxSubjects.IConnectableObservable<T>
    {
        private readonly IObservable<T> _source;
        private readonly Func<IDisposable> _connect;

        public ConnectableObservable(IObservable<T> source, Func<IDisposable> connect)
        {
            _source = source;
            _connect = connect;
        }

        public IDisposable Connect()
        {
            return _connect();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }
    }
}
