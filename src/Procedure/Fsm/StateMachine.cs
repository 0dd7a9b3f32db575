/*
 * Holds the current state and drives its hooks: a change ends the old state before starting the
 * new one.
 */
namespace AlriLin.Procedure.Fsm
{
    public class StateMachine<T>
    {
        public StateMachine()
        {
            CurrentState = null;
        }
        public State<T> CurrentState { get; private set; }
        public void ChangeState(State<T> state)
        {
            CurrentState?.OnEnd();
            CurrentState = state;
            // A null state throws here, after the old state has already ended.
            CurrentState.OnStart();
        }
        public void Update()
        {
            CurrentState?.OnUpdate();
        }
    }
}
