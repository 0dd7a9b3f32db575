/*
 * Watcher that exposes its StateEnum as a read-only reactive property, observables to watch or
 * rewatch, and a finished notification.
 */
using System;
using UniRx;

using AlriLin.Event;

namespace AlriLin.Procedure.EventWatcher
{
    public interface IEventWatcher
    {
        ReadOnlyReactiveProperty<StateEnum> StateProperty { get; }
        
        IObservable<Unit> WatchAsObservable();
        IObservable<Unit> RewatchingAsObservable();
        
        IReadOnlySubjectProperty<Unit> Finished { get; }
    }
}
