/*
 * Checks an untyped object against an ordered list of typed predicates. Valid casts the object to
 * T through ObjectExtends.ToCast and then runs each validator on the cast result, logging the key
 * of the one that fails. Validators are added with Add, which together with IEnumerable allows
 * collection-initializer syntax.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlriLin.Utilities.Extends;
using UnityEngine;

namespace AlriLin.Semantic
{
    public sealed class Validation<T> : IValidation, IEnumerable<Validator<T>> where T : class
    {
        readonly IList<Validator<T>> _validatelist = new List<Validator<T>>();

        /// <summary>
        ///     Adds a validator.
        /// </summary>
        /// <param name="validator">Validator.</param>
        public void Add(Validator<T> validator)
        {
            _validatelist.Add(validator);
        }

        public bool Valid(object data)
        {
            // With no validators the result is false, not a vacuous true.
            if (_validatelist.Count == 0)
            {
                Debug.Log("not set validator.");
                return false;
            }

            var parsed = ObjectExtends.ToCast<T>(data);

            if (!parsed.IsSuccess)
            {
                // A failed cast belongs to no single validator, so the first validator's key is
                // logged only to identify the list.
                Debug.LogError(string.Format("Casting failed:{0} key:{1}", typeof(T),
                    _validatelist.First().Key));
                return false;
            }

            // All stops at the first false, so later validators do not run and only one failing
            // key is logged.
            return _validatelist.All(validator =>
            {
                var isValid = validator.Validation(parsed.Result);
                if (!isValid)
                    Debug.LogError(string.Format("validate failed key:{0}",
                        validator.Key));
                return isValid;
            });
        }

        public IEnumerator<Validator<T>> GetEnumerator()
        {
            return _validatelist.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _validatelist.GetEnumerator();
        }
    }
}
