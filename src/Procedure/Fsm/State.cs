/*
 * Base for a single state bound to its owner; its hooks are empty, so subclasses override only the
 * ones they need.
 */
namespace AlriLin.Procedure.Fsm
{
    public abstract class State<T>
    {
        protected T Owner;
        protected State(T owner)
        {
            Owner = owner;
        }
        public virtual void OnStart() { }
        public virtual void OnUpdate() { }
        public virtual void OnEnd() { }
    }
}
