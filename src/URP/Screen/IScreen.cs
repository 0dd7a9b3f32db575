using System;
using UniRx;

using AlriLin.URP.Ui;

namespace AlriLin.URP.Screen
{
    public interface IScreen
    {
        /// <summary>
        /// Close notifications here are methods, unlike the CloseAsObservable property of
        /// IDialogFrame.
        /// </summary>
        StackHandle Handle { get; }
        
        ScreenType Type { get; }
        
        /// <summary>
        /// 画面が閉じる前に通知される。
        /// 特に待たことはない。
        /// CloseAsObservableから　MonoBehavior Destroyで破棄されるため、安心して使用できる
        /// </summary>
        IObservable<Unit> CloseAsObservable();
        
        /// <summary>
        /// ページ遷移の時に、遷移前の画面で、次のページが始まる前に呼ばれる。
        /// 特に待たことはない。
        /// ForceCloseAsObservable後はMonoBehavior Destroyで破棄されるため、安心して使用できる
        /// </summary>
        IObservable<Unit> ForceCloseAsObservable();
    }
}
