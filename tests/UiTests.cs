/*
 * Tests the UI layer: input guards, modal and modeless windows, screen stacks, dialogs, back-key
 * routing, transitions and overlay canvases. Helpers register a prefab under a path, open it
 * through the Ui manager's scene presenter and step the frames that opening takes, and the tests
 * then check sorting orders, control flags, destruction and the events raised. Private serialized
 * fields of the prefab components are filled through Inspector.Set before the prefabs are opened.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.URP.Creator;
using AlriLin.URP.InputGuard;
using AlriLin.URP.Screen;
using AlriLin.URP.Transition;
using AlriLin.URP.Ui;
using AlriLin.URP.Window;
using AlriLin.Utilities.Android;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Dialog = AlriLin.URP.DIalog;

namespace AlriLin.Tests
{
    public class UiTests : EngineTest
    {
        /// <summary>
        /// Registers a prefab carrying T and opens it as a window, running the two frames the
        /// opening takes before returning.
        /// </summary>
        static WindowPresenterBase Window<T>(string path) where T : WindowPresenterBase
        {
            Prefab(path, go => go.AddComponent<T>());
            var window = Container.BindToManager<Ui>().ScenePresenter.OpenWindow(path);
            EngineLoop.Frames(2);
            return window;
        }

        /// <summary>
        /// Opens the screen and steps one frame; the cast result stays null if the screen has not
        /// been delivered by then.
        /// </summary>
        static T Open<T>(WindowPresenterBase window, string path) where T : ScreenPresenterBase
        {
            T screen = null;
            window.OpenScreenAsObservable(path).Subscribe(opened => screen = (T) opened);
            EngineLoop.Frame();
            return screen;
        }

        static void Back()
        {
            // Escape acts as the back key in the stubbed input, and a frame lets the press be
            // processed.
            UnityEngine.Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
        }

        [Fact]
        public void J26_InputGuard_TurnsOnOverlayPanelAndOffBackKey_UntilDisposed()
        {
            var inputGuard = Container.BindToManager<InputGuard>();
            EngineLoop.Frame();
            var raycaster = inputGuard.OverlayGuard.OverlayCanvas.GetComponent<GraphicRaycaster>();
            var panel = inputGuard.OverlayGuard.OverlayCanvas.GetComponent<Image>();
            // The overlay's raycaster and panel start disabled until a guard is taken.
            Assert.False(raycaster.enabled || panel.enabled);

            var overlay = inputGuard.OverlayGuard.GuardService.Guard("Loading");
            // The overlay guard enables both the raycaster and the panel, and the Android guard
            // turns the back key off; each is released by disposing its handle.
            var back = inputGuard.AndroidGuard.Guard("Loading");
            Assert.True(raycaster.enabled && panel.enabled);
            Assert.False(BackKeyHelper.Enabled.Value);

            overlay.Dispose();
            back.Dispose();
            Assert.False(raycaster.enabled || panel.enabled);
            Assert.True(BackKeyHelper.Enabled.Value);
        }

        [Fact]
        public void GuardService_CountsPerKey_AndOnlyTheLastUnguardOfTheLastKeyReleases()
        {
            var service = new GuardService();
            // Releasing a key that was never guarded does nothing.
            service.Unguard("Unknown");
            var first = service.Guard("A");
            service.Guard("A");
            service.Guard("B");
            Assert.True(service.IsEnableProperty.Value);

            service.Unguard("B");
            // A was guarded twice, so this release leaves one A guard and the service stays on.
            service.Unguard("A");
            service.Unguard("Unknown");
            Assert.True(service.IsEnableProperty.Value);

            // Disposing the handle releases the last A guard, which turns the service off; a new
            // guard turns it on again.
            first.Dispose();
            Assert.False(service.IsEnableProperty.Value);
            Assert.False(service.IsGuarded);
            service.Guard("C");
            Assert.True(service.IsEnableProperty.Value);
        }

        [Fact]
        public void J27_ModalWindow_OpensOneAboveTheOverlayGuard_AndGuardsUntilClosed()
        {
            var ui = Container.BindToManager<Ui>();
            WindowPresenterBase opened = null;
            ui.WindowEvent.WindowTrigger.OnOpen.Complete.AsObservable.Subscribe(window => opened = window);
            var dialog = Window<ModalWindow>("Stack/Dialog");
            EngineLoop.Frame();
            var overlay = Container.BindToManager<InputGuard>().OverlayGuard;

            Assert.Same(dialog, opened);
            // The overlay guard's canvas sorts at 200 and the open modal at 201, just above it.
            Assert.Equal(200, overlay.OverlayCanvas.SortingOrder);
            Assert.Equal(201, dialog.GetComponent<Canvas>().sortingOrder);
            Assert.True(overlay.IsEnableProperty.Value);

            var alert = Window<ModalWindow>("Stack/Alert");
            // A second modal takes 201 and pushes the first down to 199, below the overlay.
            Assert.Equal((199, 201), (dialog.GetComponent<Canvas>().sortingOrder, alert.GetComponent<Canvas>().sortingOrder));
            alert.CloseAsObservable().Subscribe();
            EngineLoop.Frames(2);
            Assert.True(alert == null);
            Assert.True(overlay.IsEnableProperty.Value);
            // Closing the top modal keeps the overlay on and lifts the first back to 201; closing
            // that one too turns the overlay off.
            Assert.Equal(201, dialog.GetComponent<Canvas>().sortingOrder);
            dialog.CloseAsObservable().Subscribe();
            EngineLoop.Frame();
            Assert.True(dialog == null);
            Assert.False(overlay.IsEnableProperty.Value);

            // Opening a path with no registered prefab throws at once.
            var missing = Assert.ThrowsAny<Exception>(() => ui.ScenePresenter.OpenWindow("Stack/Nope"));
            Assert.Equal("WindowPrefabMissingException", missing.GetType().Name);
        }

        [Fact]
        public void J28_Screens_MoveOutAndIn_BackInOnClose_AndForceCloseEndsEvery()
        {
            var window = Window<ModelessWindow>("Stack/Main");
            Prefab("Stack/First", go => go.AddComponent<ModelessScreen>());
            Prefab("Stack/Second", go => go.AddComponent<ModelessScreen>());
            var first = Open<ScreenPresenterBase>(window, "Stack/First");
            // The first screen is controllable while it is the only one.
            Assert.True(first.CanControl.Value);

            var second = Open<ScreenPresenterBase>(window, "Stack/Second");
            Assert.Same(second, window.ActiveScreen);
            // Opening a second screen makes it active and takes control away from the first.
            Assert.False(first.CanControl.Value);
            Assert.True(second.CanControl.Value);

            second.CloseAsObservable().Subscribe();
            EngineLoop.Frame();
            Assert.True(second == null);
            // Closing the second brings the first back in as active and controllable.
            Assert.Same(first, window.ActiveScreen);
            Assert.True(first.CanControl.Value);

            var third = Open<ScreenPresenterBase>(window, "Stack/Second");
            Prefab("Stack/Badge", go => go.AddComponent<FreeScreen>());
            // A free screen is opened and closed at once, so it is gone before the force close.
            Open<ScreenPresenterBase>(window, "Stack/Badge").CloseAsObservable().Subscribe();
            EngineLoop.Frame();
            var allDestroyed = 0;
            var forced = new List<ScreenPresenterBase>();
            window.Helper.OnScreenAllDestroyed.Subscribe(_ => allDestroyed++);
            Container.BindToManager<Ui>().ScreenEvent.ScreenTrigger.OnForceClose.Recieve(screen =>
            {
                forced.Add(screen);
                return Observable.ReturnUnit();
            });
            window.ForceCloseAsObservable().Subscribe();
            EngineLoop.Frame();
            // Force close hands the stacked screens to OnForceClose receivers top first, then
            // destroys them and leaves no active screen.
            Assert.Equal(new[] { third, first }, forced);
            Assert.True(first == null && third == null);
            Assert.Null(window.ActiveScreen);
            Assert.NotEqual(0, allDestroyed);

            Exception error = null;
            Assert.ThrowsAny<Exception>(() =>
                window.OpenScreenAsObservable("Stack/Nope").Subscribe(_ => { }, e => error = e));
            Assert.Equal("ScreenPrefabMissingException", error?.GetType().Name);
        }

        [Fact]
        public void OpenBackIn_PutsAScreenUnderTheActiveOne_ThatComesInWhenTheTopCloses()
        {
            var window = Window<ModelessWindow>("Stack/Main");
            Prefab("Stack/Top", go => go.AddComponent<ModelessScreen>());
            Prefab("Stack/Under", go => go.AddComponent<ModelessScreen>());
            Prefab("Stack/Free", go => go.AddComponent<FreeScreen>());
            var top = Open<ScreenPresenterBase>(window, "Stack/Top");
            ScreenPresenterBase under = null;
            window.OpenBackInScreenAsObservable("Stack/Under").Subscribe(screen => under = screen);
            EngineLoop.Frame();
            // A back-in screen stays hidden under the active one and is not delivered while the
            // top remains.
            Assert.Null(under);
            Assert.Same(top, window.ActiveScreen);

            top.CloseAsObservable().Subscribe();
            EngineLoop.Frame();
            // Closing the top delivers the back-in screen, which becomes active and controllable.
            Assert.NotNull(under);
            Assert.Same(under, window.ActiveScreen);
            Assert.True(under.CanControl.Value);

            window.OpenBackInScreenAsObservable("Stack/Top").Subscribe();
            // The window's last child is taken, and closing it leaves the screen that was already
            // active in place.
            var tail = window.transform.GetChild(window.transform.childCount - 1).GetComponent<ScreenPresenterBase>();
            tail.CloseAsObservable().Subscribe();
            EngineLoop.Frame();
            Assert.True(tail == null);
            Assert.Same(under, window.ActiveScreen);

            // A free screen cannot be opened back-in; Subscribe throws ArgumentException and the
            // active screen is unchanged.
            Assert.Throws<ArgumentException>(() => window.OpenBackInScreenAsObservable("Stack/Free").Subscribe());
            Assert.Same(under, window.ActiveScreen);
        }

        [Fact]
        public void J29_Dialogs_ReachTheirParts_InputValidatesOk_ProgressMovesTheSlider()
        {
            var window = Window<ModalWindow>("Stack/Dialog");
            // Inspector.Set fills a private field by name and returns the component, so two nested
            // calls fill two fields.
            Prefab("Stack/Confirm", go => Inspector.Set(Inspector.Set(go.AddComponent<Dialog.Confirm>(),
                "_button", go.CreateComponent<Button>("Ok", go.transform)), "_titleText", go.CreateComponent<Text>("Title", go.transform)));
            Prefab("Stack/Either", go => Inspector.Set(Inspector.Set(go.AddComponent<Dialog.Either>(),
                "_noButton", go.CreateComponent<Button>("No", go.transform)), "_bodyText", go.CreateComponent<Text>("Body", go.transform)));
            Prefab("Stack/Input", go => Inspector.Set(Inspector.Set(go.AddComponent<Dialog.Input>(),
                "_okButton", go.CreateComponent<Button>("Ok", go.transform)), "_inputField", go.CreateComponent<InputField>("Field", go.transform)));
            Prefab("Stack/Progress", go => Inspector.Set(go.AddComponent<Dialog.Progress>(), "_image", go.CreateComponent<Slider>("Bar", go.transform)));

            var confirm = Open<Dialog.Confirm>(window, "Stack/Confirm");
            var either = Open<Dialog.Either>(window, "Stack/Either");
            // The dialogs expose the parts filled into their private fields.
            Assert.Equal(("Ok", "Title"), (confirm.OkButton.name, confirm.Title.name));
            Assert.Equal(("No", "Body"), (either.NoButton.name, either.Body.name));

            var input = Open<Dialog.Input>(window, "Stack/Input");
            var failures = 0;
            Dictionary<string, object> success = null;
            input.FailureAsObservable.Subscribe(_ => failures++);
            input.SuccessAsObservable.Subscribe(values => success = values);
            // With the field empty, Ok raises a failure and no success.
            input.OkButton.onClick.Invoke();
            Assert.Equal(1, failures);
            Assert.Null(success);
            input.GetComponentInChildren<InputField>().text = "Alri";
            input.OkButton.onClick.Invoke();
            // Once the field has text, Ok raises success with the values keyed "InputField".
            Assert.Equal("Alri", success["InputField"]);

            var progress = Open<Dialog.Progress>(window, "Stack/Progress");
            progress.Amount.Value = 0.5f;
            // Setting the amount to 2 leaves the slider at the 0.5 set before.
            progress.Amount.Value = 2f;
            Assert.Equal(0.5f, progress.GetComponentInChildren<Slider>().value);
        }

        [Fact]
        public void J30_AndroidBack_ReachesTheTopWindowsActiveScreen_NotWhileGuarded()
        {
            var inputGuard = Container.BindToManager<InputGuard>();
            var received = new List<ScreenPresenterBase>();
            Container.BindToManager<Ui>().ScreenEvent.ScreenTrigger.OnAndroidBack.ReceiveAsObservable()
                .Subscribe(received.Add);
            // A back press with no window open reaches no screen.
            Back();
            Prefab("Stack/Page", go => go.AddComponent<ModelessScreen>());
            var page = Open<ScreenPresenterBase>(Window<ModelessWindow>("Stack/Main"), "Stack/Page");
            Window<FreeWindow>("Stack/Hud");
            var dialog = Window<ModalWindow>("Stack/Dialog");
            var dialogPage = Open<ScreenPresenterBase>(dialog, "Stack/Page");
            // With the modal dialog on top, the back press reaches the dialog's active screen.
            Back();

            dialog.CloseAsObservable();
            EngineLoop.Frame();
            // With the dialog closed, the press reaches the page in Main rather than the free
            // window Hud.
            Back();
            var guard = inputGuard.AndroidGuard.Guard("Busy");
            // While the Android guard is held, the press reaches no screen.
            Back();
            guard.Dispose();
            Assert.Equal(new[] { dialogPage, page }, received);
        }

        [Fact]
        public void J31_Transition_OpensUnderTheManager_AndRangeSetsTheMaterial()
        {
            var material = new Material(Shader.Find("Cutout"));
            // The prefab's private "mat" field gets the material, so a change of Range can be read
            // back from it.
            Prefab("Transition/Fade", go => Inspector.Set(go.AddComponent<TransitionerUi>(), "mat", material));
            var transition = Container.BindToManager<Transition>();

            var transitioner = transition.Open("Transition/Fade");
            transitioner.Range = 0.25f;
            // The transitioner is parented under the Transition manager, and setting Range writes
            // the material's "_Range" float.
            Assert.Same(transition.transform, transitioner.transform.parent);
            Assert.Equal(0.25f, material.GetFloat("_Range"));
            Assert.True(transitioner.GetComponent<Mask>().enabled);
        }

        [Fact]
        public void J32_OverlayCanvas_FitsPortraitAndLandscape_WithATransparentRaycastPanel()
        {
            var root = new GameObject("Root");
            var portrait = OverlayCanvas.Create(root.transform);
            var panel = portrait.AddRaycastPanel();
            EngineLoop.Frame();
            // The portrait canvas is made at the starting resolution and the landscape one after
            // switching to 2000 by 1000.
            Screen.SetResolution(2000, 1000, true);
            var landscape = OverlayCanvas.Create(root.transform, "Landscape");
            EngineLoop.Frame();

            Assert.Equal(RenderMode.ScreenSpaceOverlay, portrait.GetComponent<Canvas>().renderMode);
            Assert.Equal(200, portrait.SortingOrder);
            Assert.Equal(0f, panel.color.a);
            // The expected side is the screen's shorter edge: 1080 with match 0 (width) in
            // portrait, and 1000 with match 1 (height) at 2000 by 1000.
            Assert.Equal(Fitted(1080f, 0f), Fitted(portrait));
            Assert.Equal(Fitted(1000f, 1f), Fitted(landscape));
        }

        /// <summary>
        /// Expected values for a square canvas of the given side, a reference width of that side
        /// and the given match.
        /// </summary>
        static (float, float, float, float) Fitted(float side, float match) => (side, side, side, match);

        /// <summary>
        /// Reads the canvas's size, the scaler's reference width and its match value in the same
        /// order as the expected tuple.
        /// </summary>
        static (float, float, float, float) Fitted(OverlayCanvas canvas)
        {
            var scaler = canvas.GetComponent<CanvasScaler>();
            var size = ((RectTransform) canvas.transform).sizeDelta;
            return (size.x, size.y, scaler.referenceResolution.x, scaler.matchWidthOrHeight);
        }
    }
}
