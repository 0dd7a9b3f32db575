/*
 * Pairs a key, shown in failure logs, with a predicate over T.
 */
using System;

namespace AlriLin.Semantic
{
    /// <summary>
    ///     Validator.
    /// </summary>
    public sealed class Validator<T>
    {
        public string Key;
        public Func<T, bool> Validation;
    }
}
