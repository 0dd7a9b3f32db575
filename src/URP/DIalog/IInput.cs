using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// 入力ダイアログ
    /// 入力バリデーション
    /// 入力可能な見た目のオブジェクトを用意して、
    /// inputKeyにOnValueChangedObservableで値の発行クエを生み出す。
    /// </summary>
    public interface IInput : IDialogFrame
    {
        /// <summary>
        /// Keyed by string with untyped values. The same dictionary type is passed to Validation
        /// and SuccessAsObservable.
        /// </summary>
        Dictionary<string, object> InputDictionary { get; }
        
        /// <summary>
        /// ダイアログの通知 Pushがなければ処理が進まない
        /// </summary>
        IObservable<Dictionary<string, object>> SuccessAsObservable { get; }

        /// <summary>
        /// Failures come as Exception on a stream separate from success.
        /// </summary>
        IObservable<Exception> FailureAsObservable { get; }
        
        /// <summary>
        /// OKボタン
        /// </summary>
        Button OkButton { get; }
        
        /// <summary>
        /// Noボタン
        /// </summary>
        Button NoButton { get; }
        
        /// <summary>
        /// OKでバリデーションする条件関数
        /// </summary>
        Func<Dictionary<string, object>, bool> Validation{get;}
    }
}
