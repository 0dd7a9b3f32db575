/*
 * Hosts a stack of screen presenters inside a window's Canvas, instantiating screen prefabs as its
 * children and passing screen-level trigger events on as window-level ones. Awake subscribes to
 * the shared ScreenEvent triggers and starts the asynchronous Initialize publish. Start runs
 * OnOpen only after that publish completes. Normal screens live in _stack, and its Peek is the
 * active screen. Free-type screens sit in _freeStack and never raise window change events. When a
 * stacked screen is destroyed, the next one is set up again and brought back with OnBackIn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.DI;
using AlriLin.URP.Screen;
using AlriLin.URP.Ui;
using AlriLin.Utilities;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.URP.Window
{
    /// <summary>
    ///     Windowのテンプレート
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class WindowPresenterBase : MonoBehaviour, IWindow
    {
        public PresenterHelper Helper;
        protected WindowEvent WindowEvent;
        protected ScreenEvent ScreenEvent;
        /// <summary>
        /// Normal screens in stack order. OpenScreenAsObservable adds at the head and
        /// OpenBackInScreenAsObservable at the tail, and only members of this list raise
        /// OnScreenWillChange, OnScreenDidChanged and OnScreenDestroyed.
        /// </summary>
        private readonly List<ScreenPresenterBase> _stack = new List<ScreenPresenterBase>();
        /// <summary>
        /// Free-type screens, kept apart so they never become ActiveScreen; they are force-closed
        /// with the rest and dropped without events when destroyed.
        /// </summary>
        private readonly List<ScreenPresenterBase> _freeStack = new List<ScreenPresenterBase>();
        /// <summary>
        /// Released once the Initialize publish finishes; it is backed by an AsyncSubject, so a
        /// subscriber added later in Start still receives the completion.
        /// </summary>
        private readonly Commander _initializeCommander = new Commander();
        /// <summary>
        /// Modeless unless a subclass overrides or sets it.
        /// </summary>
        public virtual WindowType Type { get; protected set; } = WindowType.Modeless;

        public StackHandle Handle => gameObject.AddDisallowMultipleComponent<StackHandleComponent>().Handle;

        /// <summary>
        /// Null when no normal screen is stacked; Free-type screens never appear here.
        /// </summary>
        public ScreenPresenterBase ActiveScreen => _stack.Count == 0 ? null : _stack.Peek();

        protected virtual void Awake()
        {
            Helper = new PresenterHelper(this);
            gameObject.RemoveCloneName();
            var manager = this.GetManager<Ui.Ui>();
            WindowEvent = manager.WindowEvent;
            ScreenEvent = manager.ScreenEvent;
            //BackKeyが押された場合、
            ScreenEvent.ScreenTrigger.OnBackIn.Before.Recieve(PublishOnScreenWillChange).AddTo(this);
            ScreenEvent.ScreenTrigger.OnMoveIn.Before.Recieve(PublishOnScreenWillChange).AddTo(this);

            // The Complete phases report OnScreenDidChanged, again only for this window's stacked
            // screens.
            ScreenEvent.ScreenTrigger.OnBackIn.Complete.AsObservable.Subscribe(PublishScreenDidChanged).AddTo(this);
            ScreenEvent.ScreenTrigger.OnMoveIn.Complete.AsObservable.Subscribe(PublishScreenDidChanged).AddTo(this);
            // Every screen destruction reaches CheckOnDestroy, which keeps both lists in sync.
            ScreenEvent.ScreenTrigger.OnDestroy.ReceiveAsObservable().Subscribe(CheckOnDestroy).AddTo(this);
            // Subscribing starts the Initialize publish, and its completion releases
            // _initializeCommander, which gates OnOpen in Start.
            WindowEvent.WindowTrigger.Initialize.PublishAsyncAsObservable(this)
                .DoOnCompleted(() => { _initializeCommander.Done(); })
                .Subscribe()
                .AddTo(this);
        }

        // why: 生成しただけだと許諾がないのでインスタンスを動かせない
        private void Start()
        {
            // OnOpen runs only after Initialize has completed, whether that happened before or
            // after this subscription, because the commander replays its completion.
            _initializeCommander
                .Subscribe(unit =>
                {
                    WindowEvent.WindowTrigger.OnOpen.ExecuteAsObservable(this, a => a)
                        .Subscribe()
                        .AddTo(this);
                })
                .AddTo(this);
        }

        private class ScreenPrefabMissingException : Exception
        {
            public ScreenPrefabMissingException(string message) : base(message)
            {
            }
        }

        /// <summary>
        ///     Screenを生成し、スタックに積む
        /// </summary>
        /// <param name="prefabPath"></param>
        /// <param name="isHead">先頭に積むならtrue、末尾に積むならfalse</param>
        /// <returns>生成したScreen</returns>
        private ScreenPresenterBase InstantiateScreen(string prefabPath, bool isHead)
        {
            try
            {
                // An ArgumentNullException from this load or setup is turned into a
                // ScreenPrefabMissingException that names the path.
                var screen = gameObject.ResourceLoad<ScreenPresenterBase>(prefabPath);
                // Passing false keeps the prefab's local layout under the window's transform
                // instead of preserving its world position.
                screen.gameObject.transform.SetParent(gameObject.transform, false);
                // Free-type screens return before the head/tail choice, so isHead has no effect on
                // them.
                if (screen.Type == ScreenType.Free)
                {
                    _freeStack.Add(screen);
                    return screen;
                }

                if (isHead)
                {
                    _stack.AddHead(screen);
                }
                else
                {
                    _stack.AddTail(screen);
                }

                return screen;
            }
            catch (ArgumentNullException)
            {
                throw new ScreenPrefabMissingException($"{prefabPath}に該当するプレファブがないため、Screenを生成出来ませんでした");
            }
        }

        /// <summary>
        ///     画面を開く
        /// </summary>
        public IObservable<ScreenPresenterBase> OpenScreenAsObservable(string prefabPath)
        {
            var dispose = new CompositeDisposable();
            return Observable.Create<ScreenPresenterBase>(observer =>
            {
                try
                {
                    // The current top screen's OnMoveOut publish must finish before the new screen
                    // is created; with an empty stack it completes at once.
                    CheckMoveOutAsObservable().DoOnCompleted(() =>
                        {
                            var screen = InstantiateScreen(prefabPath, true);
                            // The screen is emitted only once it reports IsInitialized true, and
                            // the sequence then completes.
                            screen.IsInitialized.Where(b => b)
                                .Subscribe(_ =>
                                {
                                    observer.OnNext(screen);
                                    observer.OnCompleted();
                                })
                                .AddTo(dispose);
                            // Setup is bound to the window's lifetime, not to the returned
                            // subscription, so disposing that subscription does not stop it.
                            screen.SetupAsObservable().Subscribe().AddTo(this);
                        }).Subscribe()
                        .AddTo(dispose);
                }
                catch (ScreenPrefabMissingException e)
                {
                    // A missing prefab is logged, sent to the observer as an error and also
                    // rethrown.
                    Debug.LogError(e);
                    observer.OnError(e);
                    throw;
                }

                return dispose;
            });
        }

        /// <summary>
        ///     画面を最背面から開く
        /// </summary>
        public IObservable<ScreenPresenterBase> OpenBackInScreenAsObservable(string prefabPath)
        {
            var dispose = new CompositeDisposable();
            return Observable.Create<ScreenPresenterBase>(observer =>
            {
                try
                {
                    // The screen is added at the tail without publishing OnMoveOut for the current
                    // screen and without calling SetupAsObservable.
                    var screen = InstantiateScreen(prefabPath, false);
                    // This check follows instantiation, so a Free-type screen is already parented
                    // and held in _freeStack when the ArgumentException is thrown, and the catch
                    // below does not handle that exception.
                    if (screen.Type == ScreenType.Free)
                    {
                        throw new ArgumentException("FreeTypeのScreenはOpenBackInに対応していません。");
                    }

                    screen.IsInitialized.Where(b => b)
                        .Subscribe(_ =>
                        {
                            observer.OnNext(screen);
                            observer.OnCompleted();
                        })
                        .AddTo(dispose);
                }
                catch (ScreenPrefabMissingException e)
                {
                    observer.OnError(e);
                    throw;
                }

                return dispose;
            });
        }

        /// <summary>
        ///     アニメーションを殺して、現在のWindowを閉じる
        /// </summary>
        public IObservable<Unit> CloseAsObservable()
        {
            // Unity destroys the object at the end of the frame, and OnDestroy then publishes
            // WindowTrigger.OnDestroy; the returned observable completes without waiting for that.
            Destroy(gameObject);
            return Observable.Empty<Unit>();
        }

        /// <summary>
        ///     アニメーションが終わるまでかかる
        /// </summary>
        public IObservable<Unit> ForceCloseAsObservable()
        {
            return Observable.Create<Unit>(observer =>
            {
                // Every screen must finish force-closing before OnForceClose is published for the
                // window.
                DoScreenForceCloseAsObservable()
                    .DoOnCompleted(() =>
                    {
                        WindowEvent.WindowTrigger.OnForceClose.PublishAsyncAsObservable(this)
                            .OnErrorRetry((DivideByZeroException ex) =>
                            {
                                /* リトライ対象の例外が発生する可能性のある処理 */
                            }, 10000)
                            .Do(__ =>
                            {
                                //全てのScreenを殺した際、アニメーションが終わり次第、最後にフリータイプのScreenを殺す
                                //全ての通常タイプのScreenを殺した後、通常は最後に行われる為、main screenがいる場合は終わりを告げてくれない
                                //そうすると、mainがダサイので、足りない部分を補う
                                WindowEvent.WindowTrigger.OnScreenAllDestroyed.Publish(this);
                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            })
                            .Subscribe()
                            .AddTo(this);
                    })
                    .Subscribe()
                    .AddTo(this);
                // The work is bound to the window's lifetime, so disposing the returned
                // subscription cancels nothing.
                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        ///     アニメーションを殺して、現在のScreenを全殺しする
        /// </summary>
        private IObservable<Unit> DoScreenForceCloseAsObservable()
        {
            // Normal and Free-type screens close concurrently; WhenAll completes once every close
            // observable has.
            var killers = _stack.Select(screen => screen.ForceCloseAsObservable().AsUnitObservable());
            var killersForFree = _freeStack.Select(screen => screen.ForceCloseAsObservable().AsUnitObservable());
            return killers.Concat(killersForFree).WhenAll().AsUnitObservable();
        }

        private void CheckOnDestroy(ScreenPresenterBase presenterBase)
        {
            if (presenterBase == null)
            {
                return;
            }

            // A screen outside _stack is treated as Free-type: it is removed from _freeStack if
            // present, and no window events are raised.
            if (!_stack.Contains(presenterBase))
            {
                _freeStack.Remove(presenterBase);
                return;
            }

            _stack.Remove(presenterBase);
            WindowEvent.WindowTrigger.OnScreenDestroyed.Publish(presenterBase);
            // Free-type screens do not count here, so the event fires as soon as the last normal
            // screen is gone.
            if (_stack.IsEmpty())
            {
                WindowEvent.WindowTrigger.OnScreenAllDestroyed.Publish(this);
            }
            //前面を失ったら、前のscreenをOpenBackで開く
            else
            {
                // The new top screen is set up again, then OnBackIn runs on it, which in turn
                // fires the Before and Complete handlers registered in Awake.
                var backScreen = _stack.Peek();
                backScreen.SetupAsObservable()
                    .Subscribe(__ =>
                    {
                        ScreenEvent.ScreenTrigger.OnBackIn.ExecuteAsObservable(backScreen, a => a)
                            .Subscribe()
                            .AddTo(this);
                    }).AddTo(this);
            }
        }

        private IObservable<Unit> CheckMoveOutAsObservable()
        {
            if (1 > _stack.Count)
            {
                return Observable.Empty<Unit>();
            }

            var presenter = _stack.Peek();
            // Returning the publish lets OpenScreenAsObservable wait for the outgoing screen's
            // move-out work.
            return ScreenEvent.ScreenTrigger.OnMoveOut.PublishAsyncAsObservable(presenter);
        }

        /// <summary>
        ///     指定のスクリーンを生成するまでに発行される
        /// </summary>
        private IObservable<Unit> PublishOnScreenWillChange(ScreenPresenterBase presenterBase)
        {
            if (!_stack.Contains(presenterBase))
            {
                // Both branches return an already-completed observable, so this handler adds no
                // wait to the Before phase.
                return Observable.Empty<Unit>();
            }

            WindowEvent.WindowTrigger.OnScreenWillChange.Publish(this);
            return Observable.Empty<Unit>();
        }

        /// <summary>
        ///     指定のスクリーンが生成された後に発行される、主に、アニメーションが終わったタイミングで使う
        /// </summary>
        /// <param name="presenterBase"></param>
        private void PublishScreenDidChanged(ScreenPresenterBase presenterBase)
        {
            if (!_stack.Contains(presenterBase))
            {
                return;
            }

            WindowEvent.WindowTrigger.OnScreenDidChanged.Publish(this);
        }

        private void OnDestroy()
        {
            WindowEvent.WindowTrigger.OnDestroy.Publish(this);
        }
    }
}
