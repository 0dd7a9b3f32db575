// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): Subject, AsyncSubject and IConnectableObservable.
using System;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    // Hands a subject's work to one of System.Reactive's.
    public abstract class SubjectWrapper<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private protected readonly RxSubjects.SubjectBase<T> Inner;

        private protected SubjectWrapper(RxSubjects.SubjectBase<T> inner)
        {
            Inner = inner;
        }

        public void OnNext(T value)
        {
            Inner.OnNext(value);
        }

        public void OnError(Exception error)
        {
            Inner.OnError(error);
        }

        public void OnCompleted()
        {
            Inner.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return Inner.Subscribe(observer);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class Subject<T> : SubjectWrapper<T>
    {
        public Subject()
            : base(new RxSubjects.Subject<T>())
        {
        }
    }

    public sealed class AsyncSubject<T> : SubjectWrapper<T>
    {
        public AsyncSubject()
            : base(new RxSubjects.AsyncSubject<T>())
        {
        }

        public bool IsCompleted => ((RxSubjects.AsyncSubject<T>) Inner).IsCompleted;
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
