// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): Disposable and CompositeDisposable.
using System;
using RxDisposables = System.Reactive.Disposables;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposables.Disposable.Empty;

        public static IDisposable Create(Action disposeAction)
        {
            return RxDisposables.Disposable.Create(disposeAction);
        }
    }

    /// <summary>
    /// Unlike UniRx's CompositeDisposable, this stub offers only Add and Dispose, with no Remove,
    /// Clear or Count.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly RxDisposables.CompositeDisposable _inner;

        public CompositeDisposable()
        {
            _inner = new RxDisposables.CompositeDisposable();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            _inner = new RxDisposables.CompositeDisposable(disposables);
        }

        public void Add(IDisposable item)
        {
            _inner.Add(item);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
