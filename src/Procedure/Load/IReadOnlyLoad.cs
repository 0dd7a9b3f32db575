using System;
using UniRx;

namespace AlriLin.Procedure.Load
{
    /// <summary>
    /// Loadインスタンスの進捗を監視する時に使います
    /// </summary>
    public interface IReadOnlyLoad
    {
        /// <summary>
        /// 読み込み中に進捗具合が流れてきます
        /// パーセンテージなので100を進捗100%として値を推移させます。
        /// "Begin"は0.0が来ます。
        /// "End"は100.0が来ます。
        /// </summary>
        IObservable<float> OnLoadingAsObservable { get; }

        /// <summary>
        /// ロードを開始する時に呼ばれます
        /// </summary>
        IObservable<Unit> OnBeginLoadAsObservable { get; }
    }
}
