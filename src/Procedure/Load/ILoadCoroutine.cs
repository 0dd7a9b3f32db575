/*
 * Coroutine body for a load, given an observable of progress values.
 */
using System;
using System.Collections;
using UniRx;

namespace AlriLin.Procedure.Load
{
    public interface ILoadCoroutine
    {
        IEnumerator Process(IObservable<float> loadingPercentObservable);
    }
}
