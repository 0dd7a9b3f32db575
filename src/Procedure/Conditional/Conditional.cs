/*
 * Holds one boolean condition in a serializable reactive property. It is set either once from a
 * function or continuously from a combined list of boolean streams. WhenCustom replaces any
 * earlier stream subscription, so only the latest rule drives the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace AlriLin.Procedure.Conditional
{
    [Serializable]
    public class Conditional : IDisposable
    {
        IDisposable _disposable;
        [SerializeField] BoolReactiveProperty _condition = new BoolReactiveProperty();
        public Conditional()
        {

        }
        public Conditional(Action<Conditional> action)
        {
            action(this);
        }
        public IReadOnlyReactiveProperty<bool> AsObservable => _condition;
        /// <summary>
        /// CombineLatest emits only after every stream has produced a value. For example, with
        /// streams at true and false, the all-true rule sets false, and it sets true once the
        /// second stream turns true.
        /// </summary>
        public virtual void WhenCustom(List<IObservable<bool>> list, Func<IList<bool>, bool> func)
        {
            var stream = list.CombineLatest().Select(func);
            _disposable?.Dispose();
            _disposable = stream.Subscribe(b => _condition.Value = b);
        }
        /// <summary>
        /// One-shot assignment that leaves an active WhenCustom subscription in place, which may
        /// overwrite the value on its next emission.
        /// </summary>
        public void WhenBool(Func<bool> func)
            => _condition.Value = func.Invoke();
        public void WhenEverythingIsTrue(List<IObservable<bool>> list)
            => WhenCustom(list, bools => bools.All(b => b));
        public void WhenEverythingIsFalse(List<IObservable<bool>> list)
            => WhenCustom(list, bools => bools.All(b => !b));
        public bool State => _condition.Value;

        public void Dispose()
        {
            _disposable?.Dispose();
            _condition?.Dispose();
        }
    }
}
