/*
 * Keeps a modal and a modeless window stack, newest at the head, and routes window events and the
 * Android back key through them. OpenWindow loads a prefab and pushes the window on the stack
 * matching its type; Free windows join neither. For each stack, Setup listens for destroyed
 * windows, removes them and sends OnCloseIn to the new head. It also listens for screen changes,
 * moving that window to the head and sending OnOpenOut to the rest. The back key goes to the
 * active screen of the top window, only when that screen can be controlled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.DI;
using AlriLin.Utilities.Android;
using AlriLin.Utilities.Extends;
using AlriLin.URP.Screen;
using AlriLin.URP.Ui;
using AlriLin.URP.Window;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.Scene
{
    /// <summary>
    /// Scene.cs持ちのスーパークラス
    /// </summary>
    public class ScenePresenter : MonoBehaviour
    {
        WindowEvent _windowEvent;
        ScreenEvent _screenEvent;
        readonly List<WindowPresenterBase> _modalStack = new List<WindowPresenterBase>();
        readonly List<WindowPresenterBase> _modelessStack = new List<WindowPresenterBase>();

        class WindowPrefabMissingException : Exception
        {
            public WindowPrefabMissingException(string message) : base(message)
            {
            }
        }

        private void Awake()
        {
            // Requires the Ui manager to be reachable when Awake runs, since both event hubs come
            // from it.
            var ui = this.GetManager<AlriLin.URP.Ui.Ui>();
            _windowEvent = ui.WindowEvent;
            _screenEvent = ui.ScreenEvent;

            Setup(_modalStack);
            Setup(_modelessStack);
            
            BackKeyHelper.BackKeyAsObservable().Subscribe(_ =>
            {
                // Any open modal window takes priority over modeless ones.
                var currentStack = _modalStack.Count != 0 ? _modalStack : _modelessStack;
                var currentScreen = currentStack.Count == 0 ? null : currentStack.Peek().ActiveScreen;

                if (currentScreen == null || !currentScreen.CanControl.Value)
                {
                    return;
                }

                _screenEvent.ScreenTrigger.OnAndroidBack.Publish(currentScreen);
            }).AddTo(this);
        }

        void Setup(IList<WindowPresenterBase> stack)
        {
            _windowEvent.WindowTrigger.OnDestroy.ReceiveAsObservable().Subscribe(window =>
            {
                // Both Setup calls receive every destroyed window, so each stack handles only
                // windows it holds.
                if (!stack.Contains(window))
                {
                    return;
                }

                stack.Remove(window);

                // An emptied stack has no window left to resume.
                if (stack.Count == 0)
                {
                    return;
                }

                var currentWindow = stack.Peek();
                _windowEvent.WindowTrigger.OnCloseIn.ExecuteAsObservable(currentWindow, a => a).Subscribe()
                    .AddTo(this);
            }).AddTo(this);

            _windowEvent.WindowTrigger.OnScreenWillChange.ReceiveAsObservable().Subscribe(window =>
            {
                if (!stack.Contains(window)) return;

                stack.MoveHead(window);

                // Skip(1) excludes the window that was just moved to the head.
                foreach (var otherWindow in stack.Skip(1))
                {
                    _windowEvent.WindowTrigger.OnOpenOut.PublishAsyncAsObservable(otherWindow).Subscribe().AddTo(this);
                }
            }).AddTo(this);
        }

        WindowPresenterBase InstantiateWindow(string prefabPath)
        {
            try
            {
                return gameObject.ResourceLoad<WindowPresenterBase>(prefabPath);
            }
            catch (ArgumentNullException)
            {
                // ResourceLoad reports a missing prefab as ArgumentNullException, which is
                // rethrown with the path in the message.
                throw new WindowPrefabMissingException($"{prefabPath}に該当するプレファブがないため、Windowを生成出来ませんでした");
            }
        }

        /// <summary>
        /// ウィンドウを開くコマンド
        /// </summary>
        /// <param name="prefabPath">Stack/以下となるプレファブパス</param>
        public WindowPresenterBase OpenWindow(string prefabPath)
        {
            var window = InstantiateWindow(prefabPath);
            switch (window.Type)
            {
                case WindowType.Modal:
                    _modalStack.AddHead(window);
                    break;
                case WindowType.Modeless:
                    _modelessStack.AddHead(window);
                    break;
                case WindowType.Free:
                    // Free windows are returned but tracked by neither stack, so no destroy or
                    // back-key handling applies to them here.
                    break;
                default:
                    // Any other WindowType value is rejected.
                    throw new ArgumentOutOfRangeException();
            }

            return window;
        }
    }
}
