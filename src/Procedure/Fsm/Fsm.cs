/*
 * Base for state machines indexed by enum: subclasses fill StateList so that each enum value's
 * integer equals its state's index, and the methods forward to an inner StateMachine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlriLin.Procedure.Fsm
{
    public abstract class Fsm<TStateOwner, TEnum>
        where TStateOwner : class
        where TEnum : IConvertible //こうしないと、ToIntができない
    {
        public List<State<TStateOwner>> StateList = new List<State<TStateOwner>>();
        protected StateMachine<TStateOwner> StateMachine = new StateMachine<TStateOwner>();
        public virtual void ChangeState(TEnum state)
        {
            // A null StateMachine turns these methods into no-ops, and IsCurrentState then returns
            // false.
            if (StateMachine == null) { return; }
            // For example, an enum value of 2 selects StateList[2]. A value past the end of the
            // list throws ArgumentOutOfRangeException.
            StateMachine.ChangeState(StateList[state.ToInt32(null)]);
        }
        public virtual bool IsCurrentState(TEnum state)
        {
            if (StateMachine == null) { return false; }
            return StateMachine.CurrentState == StateList[state.ToInt32(null)];
        }
        public virtual void Update()
        {
            if (StateMachine == null) { return; }
            StateMachine.Update();
        }
    }
}
