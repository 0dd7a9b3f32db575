/*
 * Builds a quest from a collection of keys. Whenever the event watcher supplies a bus, one handler
 * per key is attached to it, and each handler completes on the first event from the internal
 * FreeEvent whose key equals that quest key. All attached handlers are released together on
 * Dispose.
 */
namespace AlriLin.Quest
{
    using System;
    using System.Collections.Generic;
    using Event;
    using Procedure.EventWatcher;
    using Semantic;
    using UniRx;

    public class BuildQuest : IDisposable
    {
        private readonly EventWatcher _eventWatcher;
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();
        
        private FreeEvent<IConvertible, object> _event = new FreeEvent<IConvertible, object>();

        public BuildQuest(ICollection<IConvertible> convertible)
        {
            // The same collection is kept as Quests and captured by the watcher callback, so later
            // changes to it affect later Add calls.
            Quests = convertible;

            _eventWatcher = new EventWatcher(bus => { Add(bus, convertible); });
        }

        public IEventWatcher Watcher => _eventWatcher;

        public ICollection<IConvertible> Quests { get; private set; }

        /// <summary>
        /// Runs every time the watcher invokes its callback. Each call attaches a new handler per
        /// key, and all of them accumulate in one CompositeDisposable.
        /// </summary>
        private void Add(IReadOnlyAsyncEventBus<Unit> bus, ICollection<IConvertible> convertible)
        {
            foreach (var item in convertible)
            {
                bus.Recieve(unit =>
                {
                    // The key is compared with object.Equals. Take(1) completes the handler's
                    // observable after the first matching event and ignores later ones.
                    return _event.ReceiveAsObservable.Where(valueEvent => Equals(valueEvent.Key, item))
                                 .Take(1).AsUnitObservable();
                }).AddTo(_compositeDisposable);
            }
        }

        public void Dispose()
        {
            // Handlers are released before the watcher is disposed.
            _compositeDisposable.Dispose();
            if (_eventWatcher == null) return;
            _eventWatcher.Dispose();
        }
    }
}
