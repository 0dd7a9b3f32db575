/*
 * A state machine keyed by enum values. States are registered per enum value, and ChangeState
 * looks up the state, publishes it through CurrentState and delegates to the inner StateMachine to
 * end the old state and start the new one. Construction registers the instance with TfsmHooker,
 * and Dispose unregisters it and disposes every registered state.
 */
namespace AlriLin.Procedure.Tfsm
{
    using System;
    using System.Collections.Generic;
    using Hook;
    using UniRx;
    using UnityEngine;

    public sealed class Tfsm : IDisposable
    {
        private readonly Dictionary<string, State> _states = new Dictionary<string, State>();
        private readonly StateMachine _stateMachine = new StateMachine();
        private readonly ReactiveProperty<Tuple<Enum, State>> _currentState = new ReactiveProperty<Tuple<Enum, State>>();

        public Tfsm(string tfsmName)
        {
            TfsmHooker.Create(tfsmName, this);
        }

        public IReadOnlyReactiveProperty<Tuple<Enum, State>> CurrentState => _currentState;

        public void ChangeState(Enum state, object start, Func<object, object> end)
        {
            // Keys come from the enum member's name, so members with the same name in different
            // enum types map to one entry.
            var key = state.ToString();
            if (!_states.ContainsKey(key))
            {
                // An unknown key is only logged, and the current state stays unchanged.
                Debug.LogError($"no contains key : {key}");
                return;
            }

            // Subscribers see the new state before the previous state's OnEnd runs.
            _currentState.Value = new Tuple<Enum, State>(state, _states[key]);

            _stateMachine.ChangeState(key, _states[key], start, end);
        }

        public bool IsCurrentState(Enum state)
        {
            var key = state.ToString();
            return _stateMachine != null && _states.ContainsKey(key) && _stateMachine.Key == key;
        }

        public void AddState(Enum @enum, State state)
        {
            var key = @enum.ToString();
            // A second registration under an existing key is ignored, and the first state stays.
            if (_states.ContainsKey(key)) return;
            _states.Add(key, state);
        }

        public void RemoveState(Enum @enum)
        {
            var key = @enum.ToString();
            if (!_states.ContainsKey(key)) return;
            // Removing does not end or dispose the state, even if it is current.
            _states.Remove(key);
        }

        public void Dispose()
        {
            TfsmHooker.Remove(this);
            // Disposes every registered state's run. Removed states are not included.
            foreach (var state in _states.Values) state.Dispose();
        }
    }
}
