/*
 * Runs a three-stage pipeline over async event buses. Before and Do handlers receive the start
 * value, the supplied function maps it to an end value, and After handlers receive that end value.
 * Each stage starts only when the previous bus's publish observable emits. Side subjects report
 * progress (DoBefore, DoAfter, Complete), and Error and Finaly signal the outcome; Finaly carries
 * null on success and the exception on failure. Handlers register through the read-only views, and
 * ExecuteAsObservable drives one run.
 */
namespace AlriLin.Procedure
{
    using System;
    using Event;
    using UniRx;

    public class Sequence<TStart, TEnd> : IReadOnlySequence<TStart, TEnd>, IExecuteSequence<TStart, TEnd>
    {
        private readonly AsyncEventBus<TStart> _beforeAction = new AsyncEventBus<TStart>();
        private readonly AsyncEventBus<TStart> _doAction = new AsyncEventBus<TStart>();
        private readonly AsyncEventBus<TEnd> _afterAction = new AsyncEventBus<TEnd>();

        private readonly SubjectProperty<TEnd> _complete = new SubjectProperty<TEnd>();
        private readonly SubjectProperty<TStart> _doBefore = new SubjectProperty<TStart>();
        private readonly SubjectProperty<TEnd> _doAfter = new SubjectProperty<TEnd>();
        private readonly SubjectProperty<Exception> _error = new SubjectProperty<Exception>();
        private readonly SubjectProperty<Exception> _finaly = new SubjectProperty<Exception>();

        public IReadOnlyAsyncEventBus<TStart> Before => _beforeAction;
        public IReadOnlyAsyncEventBus<TStart> Do => _doAction;
        public IReadOnlyAsyncEventBus<TEnd> After => _afterAction;

        public IReadOnlySubjectProperty<TEnd> Complete => _complete;
        public IReadOnlySubjectProperty<TStart> DoBefore => _doBefore;
        public IReadOnlySubjectProperty<TEnd> DoAfter => _doAfter;

        public IReadOnlySubjectProperty<Exception> OnError => _error;
        public IReadOnlySubjectProperty<Exception> Finaly => _finaly;

        /// <summary>
        /// Nothing runs until subscription, and each subscription is a separate run. Disposing the
        /// result disposes whichever stage subscriptions have been added so far.
        /// </summary>
        public IObservable<Unit> ExecuteAsObservable(TStart start, Func<TStart, TEnd> func)
        {
            return Observable.Create<Unit>(observer =>
            {
                var disposable = new CompositeDisposable();
                try
                {
                    // Stages chain by nesting. If a publish observable emits more than once, the
                    // later stages run again for each emission.
                    _beforeAction.PublishAsyncAsObservable(start).Subscribe(_ =>
                    {
                        _doBefore.Observer().OnNext(start);
                        _doAction.PublishAsyncAsObservable(start).Subscribe(__ =>
                        {
                            // The end value is computed only after the Do publish emits, so Do
                            // handlers can change start before func reads it.
                            var end = func(start);
                            _doAfter.Observer().OnNext(end);
                            _afterAction.PublishAsyncAsObservable(end).Subscribe(___ =>
                            {
                                _complete.Observer().OnNext(end);
                                // Finaly gets null on success, so listeners tell success from
                                // failure by the payload.
                                _finaly.Observer().OnNext(null);
                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            }, e =>
                            {
                                _error.Observer().OnNext(e);
                                _finaly.Observer().OnNext(e);
                                observer.OnError(e);
                            }).AddTo(disposable);
                        }, e =>
                        {
                            _error.Observer().OnNext(e);
                            _finaly.Observer().OnNext(e);
                            observer.OnError(e);
                        }).AddTo(disposable);
                    }, e =>
                    {
                        _error.Observer().OnNext(e);
                        _finaly.Observer().OnNext(e);
                        observer.OnError(e);
                    }).AddTo(disposable);
                }
                catch (Exception e)
                {
                    // Only synchronous throws while wiring the first stage land here. Here the
                    // caller's observer errors before Error and Finaly fire, the reverse of the
                    // order in the stage error handlers.
                    disposable.Dispose();
                    observer.OnError(e);
                    _error.Observer().OnNext(e);
                    _finaly.Observer().OnNext(e);
                }

                return disposable;
            });
        }
    }
}
