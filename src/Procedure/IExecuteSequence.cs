/*
 * Runs a sequence from a start value and a TStart-to-TEnd function, and reports completion as
 * IObservable<Unit>.
 */
using System;

using UniRx;

namespace AlriLin.Procedure
{
    /// <summary>
    /// Futureを実行できるインターフェース。
    /// </summary>
    public interface IExecuteSequence<TStart, in TEnd>
    {
        IObservable<Unit> ExecuteAsObservable(TStart start, Func<TStart, TEnd> func);
    }
}
