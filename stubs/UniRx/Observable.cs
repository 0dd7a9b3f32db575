// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): Observable factories and operators.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Rx.Create(subscribe);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value, ImmediateScheduler.Instance);
        }

        public static IObservable<Unit> ReturnUnit()
        {
            return Return(Unit.Default);
        }

        public static IObservable<T> Empty<T>()
        {
            return Rx.Empty<T>(ImmediateScheduler.Instance);
        }

        // Waits until every source has completed, then emits one array of their last values (default where none).
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
        {
            if (sources.Length == 0)
            {
                return Return(new T[0]);
            }
            var lastValues = new IObservable<T>[sources.Length];
            for (var i = 0; i < sources.Length; i++)
            {
                lastValues[i] = Rx.Aggregate(sources[i], default(T), (last, value) => value);
            }
            return Rx.Select(Rx.Zip(lastValues), values => values.ToArray());
        }

        public static IObservable<T[]> WhenAll<T>(this IEnumerable<IObservable<T>> sources)
        {
            return WhenAll(sources.ToArray());
        }

        // Emits the latest of each source once every source has a new value since the last emission.
        public static IObservable<IList<T>> ZipLatest<T>(params IObservable<T>[] sources)
        {
            return Rx.Create<IList<T>>(observer =>
            {
                var gate = new object();
                var values = new T[sources.Length];
                var fresh = new bool[sources.Length];
                var completed = new bool[sources.Length];
                var subscriptions = new CompositeDisposable();
                if (sources.Length == 0)
                {
                    observer.OnCompleted();
                }
                for (var i = 0; i < sources.Length; i++)
                {
                    var index = i;
                    var source = System.Reactive.Observer.Create<T>(
                        value =>
                        {
                            lock (gate)
                            {
                                values[index] = value;
                                fresh[index] = true;
                                if (fresh.Any(f => !f))
                                {
                                    return;
                                }
                                Array.Clear(fresh, 0, fresh.Length);
                                observer.OnNext(values.ToArray());
                                if (completed.Any(c => c))
                                {
                                    observer.OnCompleted();
                                }
                            }
                        },
                        observer.OnError,
                        () =>
                        {
                            lock (gate)
                            {
                                completed[index] = true;
                                if (!fresh[index])
                                {
                                    observer.OnCompleted();
                                }
                            }
                        });
                    subscriptions.Add(sources[i].Subscribe(source));
                }
                return subscriptions;
            });
        }

        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Rx.CombineLatest(sources);
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Rx.Take(source, count);
        }

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source)
        {
            var published = Rx.Publish(source);
            return new ConnectableObservable<T>(published, published.Connect);
        }

        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            var rxSource = source as System.Reactive.Subjects.IConnectableObservable<T>
                ?? new ConnectableObservable<T>(source, source.Connect);
            return Rx.RefCount(rxSource);
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return Rx.Repeat(source);
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return Rx.SelectMany(source, selector);
        }

        // After the source completes, subscribes to selector(its last value).
        public static IObservable<TResult> ContinueWith<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return Rx.SelectMany(Rx.TakeLast(source, 1, ImmediateScheduler.Instance), selector);
        }

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source)
        {
            return Rx.Select(source, _ => Unit.Default);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Do(source, onNext);
        }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return Rx.Do(source, _ => { }, onCompleted);
        }

        // Runs onNext on each value; emits one Unit and completes after the source completes.
        public static IObservable<Unit> ForEachAsync<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Aggregate(source, Unit.Default, (unit, value) =>
            {
                onNext(value);
                return unit;
            });
        }

        // On a TException: calls onError, then subscribes again, at most retryCount times; after that the error goes on.
        public static IObservable<TSource> OnErrorRetry<TSource, TException>(this IObservable<TSource> source, Action<TException> onError, int retryCount)
            where TException : Exception
        {
            // This stub retries retryCount times after the first failure, so retryCount 2 allows
            // up to three subscriptions and three onError calls. UniRx's OnErrorRetry counts the
            // first try, which gives at most two.
            return Retrying(source, onError, retryCount);
        }

        private static IObservable<TSource> Retrying<TSource, TException>(IObservable<TSource> source, Action<TException> onError, int retriesLeft)
            where TException : Exception
        {
            return Rx.Catch<TSource, TException>(source, error =>
            {
                onError(error);
                return retriesLeft > 0 ? Retrying(source, onError, retriesLeft - 1) : Rx.Throw<TSource>(error);
            });
        }

        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source)
        {
            return new ReadOnlyReactiveProperty<T>(source);
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return System.ObservableExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
        }
    }

    public static partial class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container)
            where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
