// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): streams on the engine's frame loop, Unity sources and AddTo(Component).
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // One value per frame, from the next frame on.
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer => FrameDispatcher.Run(EveryUpdateRoutine(observer)));
        }

        private static IEnumerator EveryUpdateRoutine(IObserver<long> observer)
        {
            long frame = 0;
            while (true)
            {
                yield return null;
                observer.OnNext(frame++);
            }
        }

        public static IObservable<Unit> NextFrame()
        {
            return Rx.Create<Unit>(observer => FrameDispatcher.Run(NextFrameRoutine(observer)));
        }

        private static IEnumerator NextFrameRoutine(IObserver<Unit> observer)
        {
            yield return null;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // Counts Time.deltaTime on the frame loop.
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Create<long>(observer => FrameDispatcher.Run(IntervalRoutine(observer, period.TotalSeconds)));
        }

        private static IEnumerator IntervalRoutine(IObserver<long> observer, double seconds)
        {
            long count = 0;
            double elapsed = 0;
            while (true)
            {
                yield return null;
                elapsed += Time.deltaTime;
                while (elapsed >= seconds)
                {
                    observer.OnNext(count++);
                    if (seconds <= 0)
                    {
                        break;
                    }
                    elapsed -= seconds;
                }
            }
        }

        // Runs the coroutine on the frame loop; emits one Unit (or one per yield) and completes when it ends.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Rx.Create<Unit>(observer => FrameDispatcher.Run(CoroutineRoutine(observer, coroutine(), publishEveryYield)));
        }

        private static IEnumerator CoroutineRoutine(IObserver<Unit> observer, IEnumerator coroutine, bool publishEveryYield)
        {
            while (true)
            {
                Exception error = null;
                var hasNext = false;
                try
                {
                    hasNext = coroutine.MoveNext();
                }
                catch (Exception e)
                {
                    error = e;
                }
                if (error != null)
                {
                    observer.OnError(error);
                    yield break;
                }
                if (!hasNext)
                {
                    break;
                }
                if (publishEveryYield)
                {
                    observer.OnNext(Unit.Default);
                }
                yield return coroutine.Current;
            }
            if (!publishEveryYield)
            {
                observer.OnNext(Unit.Default);
            }
            observer.OnCompleted();
        }

        // Emits the operation once it is done, then completes.
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation)
        {
            return Rx.Create<AsyncOperation>(observer =>
            {
                if (asyncOperation.isDone)
                {
                    observer.OnNext(asyncOperation);
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                Action<AsyncOperation> onCompleted = operation =>
                {
                    observer.OnNext(asyncOperation);
                    observer.OnCompleted();
                };
                asyncOperation.completed += onCompleted;
                return Disposable.Create(() => asyncOperation.completed -= onCompleted);
            });
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction onClick = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(onClick);
                return Disposable.Create(() => button.onClick.RemoveListener(onClick));
            });
        }
    }

    public static partial class DisposableExtensions
    {
        // Disposed when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component)
            where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            // Unity calls OnDestroy only on objects that were once active, so here a
            // never-activated GameObject disposes nothing when it is destroyed. UniRx's AddTo
            // watches such objects and disposes their items when they go.
            var gameObject = component.gameObject;
            var trigger = gameObject.GetComponent<DisposeOnDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<DisposeOnDestroyTrigger>();
            }
            trigger.Add(disposable);
            return disposable;
        }
    }

    internal sealed class DisposeOnDestroyTrigger : MonoBehaviour
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public void Add(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        private void OnDestroy()
        {
            _disposables.Dispose();
        }
    }

    // The hidden object whose coroutines carry the frame-loop streams; made again after the engine destroyed it.
    internal sealed class FrameDispatcher : MonoBehaviour
    {
        private static FrameDispatcher _instance;

        private static FrameDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    var gameObject = new GameObject("UniRx.FrameDispatcher");
                    UnityEngine.Object.DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<FrameDispatcher>();
                }
                return _instance;
            }
        }

        // Starts the routine at once; disposing stops it.
        public static IDisposable Run(IEnumerator routine)
        {
            var dispatcher = Instance;
            var coroutine = dispatcher.StartCoroutine(routine);
            return Disposable.Create(() => dispatcher.StopCoroutine(coroutine));
        }
    }
}
