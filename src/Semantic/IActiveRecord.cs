/*
 * Save and load of a record, each reported through an IObservable<Unit>; T is limited to reference
 * types.
 */
using System;
using UniRx;

namespace AlriLin.Semantic
{
    /// <summary>
    /// リポジトリを操作する層。
    /// Saveでは保存するデータを生成してから保存を行う層となる。
    /// Loadでは保存したデータの運用試験を行い、データを渡す層となる。
    /// </summary>
    public interface IActiveRecord<T> where T : class
    {
        IObservable<Unit> SaveAsObservable();
        IObservable<Unit> LoadAsObservable();
    }
}
