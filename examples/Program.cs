// The example plays the engine's and the game's part: it starts the player, builds the game's prefabs,
// clicks, and runs frames between the steps, printing what the framework does.
using System;
using AlriLin.DI;
using AlriLin.Procedure.Scene;
using AlriLin.URP.DIalog;
using AlriLin.URP.Ui;
using AlriLin.URP.Window;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

// nameof(Scenes.Title) is the string "Title", so the start scene name and the enum member below
// must stay spelled the same.
EngineLoop.Start(nameof(Scenes.Title));
var sceneFlow = Container.BindToManager<SceneFlow>();
var ui = Container.BindToManager<Ui>();
sceneFlow.NavigationService.Navigated.AsObservable.Subscribe(argument =>
    Console.WriteLine($"Navigated: '{argument.BeforeScene}' -> '{argument.AfterScene}', argument '{argument.Argument}'"));
EngineLoop.Frame();

// The game's prefabs: a modal window, and a Confirm dialog screen with its OK button.
var windowPrefab = new GameObject("DialogWindow");
// The prefab is deactivated before its components are added, so Unity does not run their Awake on
// the prefab object itself.
windowPrefab.SetActive(false);
windowPrefab.AddComponent<ModalWindow>();
Resources.Register("Stack/DialogWindow", windowPrefab);
var confirmPrefab = new GameObject("Confirm");
confirmPrefab.SetActive(false);
// CreateComponent makes a child GameObject named OkButton under the Confirm prefab and puts the
// new Button on that child.
Inspector.Set(confirmPrefab.AddComponent<Confirm>(), "_button", confirmPrefab.CreateComponent<Button>("OkButton", confirmPrefab.transform));
Resources.Register("Stack/Confirm", confirmPrefab);

var window = ui.ScenePresenter.OpenWindow("Stack/DialogWindow");
ui.WindowEvent.WindowTrigger.OnOpen.Complete.AsObservable.Subscribe(opened => Console.WriteLine($"Window opened: {opened.name}"));
EngineLoop.Frames(3);
// Stays null until the screen-opened callback runs; the reads of confirm further down rely on the
// frames before them having let that callback run.
Confirm confirm = null;
window.OpenScreenAsObservable("Stack/Confirm").Subscribe(screen =>
{
    confirm = (Confirm) screen;
    Console.WriteLine($"Screen opened: {screen.name}, can control: {screen.CanControl.Value}");
});
EngineLoop.Frames(3);
Console.WriteLine($"Active screen: {window.ActiveScreen?.name}, can control: {confirm.CanControl.Value}");

// Each click subscribes to CloseAsObservable anew and prints once that stream completes.
confirm.OkButton.OnClickAsObservable().Subscribe(_ =>
    confirm.CloseAsObservable.Subscribe(__ => { }, () => Console.WriteLine("Screen closed by OK")));
// Invoking onClick directly calls every registered listener, including the one that
// OnClickAsObservable added.
confirm.OkButton.onClick.Invoke();
EngineLoop.Frames(3);
Console.WriteLine($"Active screen after OK: {(window.ActiveScreen == null ? "none" : window.ActiveScreen.name)}");

// Here Scenes.Game is passed as the enum value, whereas the start used the member's name as a
// string.
sceneFlow.NavigationService.Navigator.MoveNavigate.NavigateAsyncAsObservable(Scenes.Game, "from the title")
    .Subscribe(_ => Console.WriteLine($"Moved; the active scene is {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}"));
EngineLoop.Frames(3);

enum Scenes
{
    Title,
    Game
}
