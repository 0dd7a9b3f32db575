/*
 * Acts as a one-time signal: Done completes an AsyncSubject, so each subscriber, whether it
 * subscribed before or after Done, receives one Unit and then completion.
 */
using System;
using UniRx;

namespace AlriLin.Utilities
{
    public class Commander : IObservable<Unit>, IDisposable
    {
        private readonly AsyncSubject<Unit> _asyncSubject = new AsyncSubject<Unit>();
        private readonly object _lockObject = new object();

        private readonly BoolReactiveProperty _isCompleted = new BoolReactiveProperty();

        private ReadOnlyReactiveProperty<bool> _readOnlyIsCompleted;

        /// <summary>
        /// Created on first access, it reflects the latest value of _isCompleted.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsCompleted => _readOnlyIsCompleted ??= _isCompleted.ToReadOnlyReactiveProperty();

        public void Done()
        {
            lock (_lockObject)
            {
                // Repeat calls return here, so the signal and IsCompleted change only once.
                if (_asyncSubject.IsCompleted)
                {
                    return;
                }

                _asyncSubject.OnNext(Unit.Default);
                _asyncSubject.OnCompleted();

                _isCompleted.Value = true;
            }
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            lock (_lockObject)
            {
                return _asyncSubject.Subscribe(observer);
            }
        }

        public void Dispose()
        {
            lock (_lockObject)
            {
                _asyncSubject.Dispose();
                _isCompleted.Dispose();
            }
        }
    }
}
