/*
 * A State wraps one Sequence and runs it when entered, keeping the subscription so leaving can
 * cancel it. StateMachine holds the current State and its key. ChangeState ends the previous state
 * before recording and starting the new one.
 */
namespace AlriLin.Procedure.Tfsm
{
    using System;
    using UniRx;

    public sealed class State : IDisposable
    {
        private readonly Sequence<object, object> _sequence = new Sequence<object, object>();
        private IDisposable _disposable;

        public Sequence<object, object> Sequence => _sequence;

        /// <summary>
        /// Disposes the latest run's subscription, which cancels any stages still pending. It does
        /// nothing if the state never started.
        /// </summary>
        public void OnEnd()
        {
            if (_disposable == null) return;
            _disposable.Dispose();
        }
        
        public void OnStart(object start, Func<object, object> end)
        {
            // Success and error callbacks are empty, so errors from the run end here. Each start
            // overwrites the previous handle.
            _disposable = _sequence.ExecuteAsObservable(start, end).Subscribe(_ =>
            {
                
            },e =>
            {
            
            });
        }

        public void Dispose()
        {
            if (_disposable == null) return;
            _disposable.Dispose();
        }
    }

    public class StateMachine
    {
        public StateMachine()
        {
            CurrentState = null;
            Key = null;
        }

        public State CurrentState { get; private set; }

        public string Key { get; private set; }

        public void ChangeState(string key, State state, object start, Func<object, object> end)
        {
            // The previous state is ended before the new one starts. On the first change
            // CurrentState is null and nothing is ended.
            CurrentState?.OnEnd();
            
            CurrentState = state;
            Key = key;
            
            CurrentState.OnStart(start, end);
        }
    }
}
