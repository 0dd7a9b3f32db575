using AlriLin.Event;
using AlriLin.URP.Screen;
using AlriLin.URP.Ui;

namespace AlriLin.URP.Window
{
    /// <summary>
    ///     UI準備の為のイベント制御を行う
    /// </summary>
    public class WindowTrigger
    {
        /// <summary>
        ///     初期化メソッド群<br />
        /// </summary>
        /// [初期化処理]
        public AsyncEventBus<WindowPresenterBase> Initialize { get; } = new AsyncEventBus<WindowPresenterBase>();

        /// <summary>
        ///     アニメーション有り<br />
        ///     開く動作に伴うPresenterの処理
        /// </summary>
        /// [初期化処理] -> [OnOnpen]
        public AlriLin.Procedure.Sequence<WindowPresenterBase, WindowPresenterBase> OnOpen { get; } = new AlriLin.Procedure.Sequence<WindowPresenterBase, WindowPresenterBase>();
        /// <summary>
        ///     アニメーション有り<br />
        ///     開く動作に伴うViewの処理
        /// </summary>
        /// [初期化処理] -> ([OnOpen] -> [OnOpenOut]
        public AsyncEventBus<WindowPresenterBase> OnOpenOut { get; } = new AsyncEventBus<WindowPresenterBase>();
        /// <summary>
        ///     アニメーション有り<br />
        ///     閉じる動作に伴うPresenterの処理
        /// </summary>
        /// [ScreenForceClose]タイミング -> [OnCloseIn] -> [OnForceClose]
        public AlriLin.Procedure.Sequence<WindowPresenterBase, WindowPresenterBase> OnCloseIn { get; } = new AlriLin.Procedure.Sequence<WindowPresenterBase, WindowPresenterBase>();
        /// <summary>
        ///     アニメーション有り<br />
        ///     screenが完全に破棄された後に、最後に発生する
        /// </summary>
        /// [ScreenForceClose]タイミング -> [OnCloseIn] -> [OnForceClose]
        public AsyncEventBus<WindowPresenterBase> OnForceClose { get; } = new AsyncEventBus<WindowPresenterBase>();

        /// <summary>
        ///     アニメーション無し<br />
        ///     UIが破棄されたタイミングで発生
        /// </summary>
        public EventBus<WindowPresenterBase> OnDestroy { get; } = new EventBus<WindowPresenterBase>();

        /// <summary>
        ///     アニメーション無し<br />
        ///     子screenが切り替わる、もしくは切り替わっている時に発生
        /// </summary>
        public EventBus<WindowPresenterBase> OnScreenWillChange { get; } = new EventBus<WindowPresenterBase>();
        /// <summary>
        ///     アニメーション無し<br />
        ///     子screenが切り替わった時に発生
        /// </summary>
        public EventBus<WindowPresenterBase> OnScreenDidChanged { get; } = new EventBus<WindowPresenterBase>();

        /// <summary>
        ///     アニメーション無し<br />
        ///     screenが破棄された時、screenのPresenterを引数として渡してくれる
        /// </summary>
        public EventBus<ScreenPresenterBase> OnScreenDestroyed { get; } = new EventBus<ScreenPresenterBase>();

        /// <summary>
        ///     アニメーション無し<br />
        ///     screenが一つもなくなった時に発生する
        /// </summary>
        public EventBus<WindowPresenterBase> OnScreenAllDestroyed { get; } = new EventBus<WindowPresenterBase>();
    }
}
