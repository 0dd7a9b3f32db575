/*
 * Abstract actor whose subclasses supply an area and play and edit modes. Each actor carries edit
 * permissions and an observable awake flag.
 */
#region

using System;
using AlriLin.Actor.Operator;
using UniRx;
using UnityEngine;

#endregion

namespace AlriLin.Actor.Editable
{
    [Serializable]
    public abstract class EditableActor : ActorBase, IEditableActor
    {
        public AlriLin.Actor.Operator.Editable Editable;

        public Sleepiness Sleepiness = new Sleepiness();

        public abstract IArea Area { get;
            protected set; }

        public abstract void Play();
        public abstract void Edit();
    }

    public class Sleepiness
    {
        /// <summary>
        /// Starts false. Subscribers receive the current value at once, and writing the value it
        /// already holds sends no new notification.
        /// </summary>
        public BoolReactiveProperty IsAwake { get; private set; } = new BoolReactiveProperty();

        public void WakeUp()
        {
            IsAwake.Value = true;
        }

        public void Sleep()
        {
            IsAwake.Value = false;
        }
    }
}
