using System;
using UniRx;

using AlriLin.URP.Ui;
using AlriLin.URP.Screen;

namespace AlriLin.URP.Window
{
    /// <summary>
    /// prefabPath omits the Resources folder, as Resources.Load paths do. Opening yields a
    /// ScreenPresenterBase.
    /// </summary>
    public interface IWindow
    {
        StackHandle Handle { get; }

        WindowType Type { get; }
        
        /// <summary>
        /// 画面を開く。
        /// 必ずResource/Resources配下から想定されているscreenを指定するべき
        /// 外部から注入するべきではない
        /// </summary>
        /// <param name="prefabPath">Resources配下。Resourcesは省略する</param>
        IObservable<ScreenPresenterBase> OpenScreenAsObservable(String prefabPath);
        
        /// <summary>
        /// Windowが閉じる前に通知される。
        /// 特に待たことはない。
        /// CloseAsObservableから　MonoBehavior Destroyで破棄されるため、安心して使用できる
        /// </summary>
        IObservable<Unit> CloseAsObservable();
        
        /// <summary>
        /// ページ遷移の時に、遷移前の画面で、次のページが始まる前に呼ばれる。
        /// 特に待たことはない。
        /// CloseAsObservableから　MonoBehavior Destroyで破棄されるため、安心して使用できる
        /// </summary>
        IObservable<Unit> ForceCloseAsObservable();
    }
}
