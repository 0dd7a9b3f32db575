/*
 * Runs a one-shot asynchronous watch. The constructor hands callers the internal async bus to
 * register receivers on. Each subscription to WatchAsObservable sets the state to Watching and
 * publishes one message on the bus. When every receiver's observable has completed, the watcher
 * becomes Finished, fires Finished, drops its watch, then emits once and completes.
 * RewatchingAsObservable resets the state and returns a new watch unless locked.
 */
using System;
using AlriLin.Event;
using UniRx;

namespace AlriLin.Procedure.EventWatcher
{
    public class EventWatcher : IEventWatcher, IDisposable
    {
        IDisposable _watchDisposable;
        readonly AsyncEventBus<Unit> _bus = new AsyncEventBus<Unit>();
        /// <summary>
        /// While true, Stop, Pause, Resume and RewatchingAsObservable do nothing.
        /// </summary>
        readonly BoolReactiveProperty _lockProperty = new BoolReactiveProperty();
        readonly SubjectProperty<Unit> _finishProperty = new SubjectProperty<Unit>();
        readonly ReactiveProperty<StateEnum> _stateProperty = new ReactiveProperty<StateEnum>(StateEnum.Stopping);
        public IReadOnlySubjectProperty<Unit> Finished => _finishProperty;
        ReadOnlyReactiveProperty<StateEnum> _readOnlyStateProperty;
        /// <summary>
        /// Built on first read and cached, so every caller shares one read-only view.
        /// </summary>
        public ReadOnlyReactiveProperty<StateEnum> StateProperty => _readOnlyStateProperty ??= _stateProperty.ToReadOnlyReactiveProperty();
        /// <summary>
        /// The callback gets the internal bus; the receivers registered on it are what each watch
        /// waits for.
        /// </summary>
        public EventWatcher(Action<IReadOnlyAsyncEventBus<Unit>> asyncMessageReceiver)
        {
            asyncMessageReceiver(_bus);
        }
        public IObservable<Unit> WatchAsObservable()
        {
            // Nothing runs until subscription, and each subscription publishes again and
            // overwrites _watchDisposable.
            return Observable.Create<Unit>(observer =>
            {
                _stateProperty.Value = StateEnum.Watching;
                // With no receiver registered, the publish observable completes at once and the
                // watch finishes immediately.
                _watchDisposable = _bus.PublishAsyncAsObservable(Unit.Default)
                    .DoOnCompleted(() =>
                    {
                        // Finish runs first, so subscribers see the Finished state and event
                        // before this observable emits.
                        Finish();
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    })
                    .Subscribe();
                return _watchDisposable;
            });
        }
        void Stop()
        {
            // Does nothing once Finished or while locked.
            if (_stateProperty.Value == StateEnum.Finished || _lockProperty.Value) { return; }
            _stateProperty.Value = StateEnum.Stopping;
            _watchDisposable?.Dispose();
        }
        void Pause()
        {
            // Only a watch that is running can pause.
            if (_stateProperty.Value != StateEnum.Watching || _lockProperty.Value) { return; }
            _stateProperty.Value = StateEnum.Pausing;
        }
        void Resume()
        {
            // Only a paused watch can resume.
            if (_stateProperty.Value != StateEnum.Pausing || _lockProperty.Value) { return; }
            _stateProperty.Value = StateEnum.Watching;
        }
        public IObservable<Unit> RewatchingAsObservable()
        {
            // When locked, the returned observable completes without emitting.
            if (_lockProperty.Value) { return Observable.Empty<Unit>(); }
            // Setting Stopping first keeps Stop's Finished check from skipping the disposal of the
            // previous watch.
            _stateProperty.Value = StateEnum.Stopping;
            Stop();
            return WatchAsObservable();
        }
        void Lock() => _lockProperty.Value = true;
        void UnLock() => _lockProperty.Value = false;
        void Finish()
        {
            _stateProperty.Value = StateEnum.Finished;
            _finishProperty.Observer().OnNext(Unit.Default);
            _watchDisposable?.Dispose();
        }

        public void Dispose()
        {
            _watchDisposable?.Dispose();
            _stateProperty?.Dispose();
        }
    }
}
