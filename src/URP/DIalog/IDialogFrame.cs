using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// ダイアログの枠を表す
    /// Gameobjectはかならず返すこと
    /// Destroyの処理はここで書くこと
    /// </summary>
    public interface IDialogFrame
    {
        /// <summary>
        /// タイトル
        /// </summary>
        Text Title { get; }
        
        /// <summary>
        /// 内容
        /// </summary>
        Text Body { get; }
        
        GameObject GameObject { get; }
        
        /// <summary>
        /// 閉じるときの通知
        /// </summary>
        IObservable<Unit> CloseAsObservable { get; }
        
        /// <summary>
        /// Disposing a CompositeDisposable disposes every subscription added to it, so dialog
        /// subscriptions can be released together.
        /// </summary>
        CompositeDisposable CompositeDisposable { get; }
    }
}
