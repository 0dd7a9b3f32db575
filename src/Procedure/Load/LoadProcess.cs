/*
 * Runs a loading coroutine and reports its lifecycle. StartLoading fires the begin event and
 * reports progress 0. It then runs the coroutine, which can push progress to the same subject.
 * When the coroutine finishes, it reports 100 and fires the end event. Progress is on a 0 to 100
 * scale.
 */
using System;
using UniRx;

namespace AlriLin.Procedure.Load
{
    public sealed class LoadProcess : ILoad, IReadOnlyLoad
    {
        IDisposable _loadingProcessDisposable;
        readonly Subject<Unit> _beginLoadSubject = new Subject<Unit>();
        readonly Subject<float> _loadingSubject = new Subject<float>();
        readonly Subject<Unit> _endSubject = new Subject<Unit>();
        public IObservable<Unit> OnBeginLoadAsObservable => _beginLoadSubject;
        public IObservable<float> OnLoadingAsObservable => _loadingSubject;
        public IObservable<Unit> OnEndAsObservable => _endSubject;
        public void StartLoading(ILoadCoroutine loadCoroutine)
        {
            _beginLoadSubject.OnNext(Unit.Default);
            _loadingSubject.OnNext(0f);
            // With publishEveryYield false, FromCoroutine emits one Unit when the coroutine ends,
            // so 100 and the end event fire once. A second StartLoading overwrites this
            // disposable, so StopLoading then stops only the latest run.
            _loadingProcessDisposable =
                Observable
                    .FromCoroutine(() => loadCoroutine.Process(_loadingSubject), false)
                    .Do(_ => _loadingSubject.OnNext(100f))
                    .Subscribe(unit => _endSubject.OnNext(unit));
        }
        public void StopLoading()
        {
            // Disposing stops the coroutine, and neither 100 nor the end event is sent.
            _loadingProcessDisposable?.Dispose();
        }
    }
}
