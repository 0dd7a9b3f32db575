/*
 * Exercises the container that creates and finds managers and modules, deletes them, ties their
 * lifetime to scenes and attaches hook prefabs. Each test starts on the engine state that
 * EngineTest restarts, advances with EngineLoop.Frame and checks names, parents, destroyed state
 * and logs. The nested types are fixtures: Probe records the order of its lifecycle callbacks,
 * Hooking records each manager it is hooked to, and SceneLived and NextSceneLived keep the
 * disposable their scope returns so a test can end that lifetime early.
 */
using System;
using System.Collections.Generic;
using AlriLin.Audio;
using AlriLin.DI;
using AlriLin.DI.LifeCycle;
using AlriLin.Event.Notice;
using AlriLin.Hook;
using AlriLin.Procedure.Scene;
using AlriLin.Semantic;
using AlriLin.URP.InputGuard;
using AlriLin.URP.Transition;
using AlriLin.URP.Ui;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlriLin.Tests
{
    public class DiTests : EngineTest
    {
        /// <summary>
        /// Records each lifecycle callback in call order, so J01 can assert the sequence the
        /// container drives.
        /// </summary>
        class Probe : Database<Probe>
        {
            public readonly List<string> Calls = new List<string>();

            protected override void InstallBindings(ModuleInject inject) => Calls.Add("InstallBindings");

            protected override void SetupLifeCycle(Scope scope) => Calls.Add("SetupLifeCycle");

            protected override void Hooked() => Calls.Add("Hooked");
        }

        /// <summary>
        /// When hooked to a Probe it also writes "Hook" into Probe.Calls, which places the hook
        /// step between SetupLifeCycle and Hooked.
        /// </summary>
        class Hooking : MonoBehaviour, IManagerHook
        {
            public readonly List<object> Hooked = new List<object>();

            public void Hook(object baseManager)
            {
                Hooked.Add(baseManager);
                (baseManager as Probe)?.Calls.Add("Hook");
            }
        }

        class Module : MonoBehaviour
        {
        }

        class OwnModule : MonoBehaviour
        {
        }

        /// <summary>
        /// T is unused in the body; each closed type, such as SceneLived&lt;int&gt; or
        /// SceneLived&lt;string&gt;, is a separate manager type.
        /// </summary>
        class SceneLived<T> : BaseManager
        {
            public IDisposable Life;

            protected override void SetupLifeCycle(Scope scope) => Life = scope.LiveActiveScene();
        }

        class NextSceneLived<T> : BaseManager
        {
            public IDisposable Life;

            protected override void SetupLifeCycle(Scope scope) => Life = scope.LiveNextActiveScene();
        }

        class Kept : BaseManager
        {
            protected override void SetupLifeCycle(Scope scope) => scope.DontDestroy();
        }

        /// <summary>
        /// Subscribes at once and records "next", the error's type name, or "completed"; for
        /// deletions the subscription itself is what starts the work.
        /// </summary>
        static List<string> Watch(IObservable<Unit> deletion)
        {
            var seen = new List<string>();
            deletion.Subscribe(_ => seen.Add("next"), e => seen.Add(e.GetType().Name), () => seen.Add("completed"));
            return seen;
        }

        [Fact]
        public void J01_BindToManager_CreatesOneManagerUnderTheRoot_AndReturnsItAgain()
        {
            // The prefab registered under Hook/Probe is instantiated when Probe is created, which
            // is where "Hook" in the expected sequence comes from.
            Prefab("Hook/Probe/Hook", hook => hook.AddComponent<Hooking>());
            var probe = Probe.Instance;
            var sound = Container.BindToManager<Sound>();

            Assert.Equal(new[] { "InstallBindings", "SetupLifeCycle", "Hook", "Hooked" }, probe.Calls);
            Assert.Same(probe, Container.BindToManager<Probe>());
            // Created managers get the " (AG)" suffix and hang under the shared
            // "DontDestroyedManager (AG)" root.
            Assert.Equal("Sound (AG)", sound.name);
            Assert.Equal("DontDestroyedManager (AG)", sound.transform.parent.name);
            Assert.Same(sound, this.GetManager<Sound>());
            BaseManager[] others =
            {
                Container.BindToManager<Notice>(), Container.BindToManager<Ui>(), Container.BindToManager<InputGuard>(),
                Container.BindToManager<SceneFlow>(), Container.BindToManager<Transition>()
            };
            // One frame passes before the parents are compared.
            EngineLoop.Frame();
            Assert.All(others, manager => Assert.Same(sound.transform.parent, manager.transform.parent));
            // Seven children: Probe, Sound and the five managers bound above.
            Assert.Equal(7, sound.transform.parent.childCount);
            // Binding all of these must not log any warning or error.
            Assert.Empty(Logs);
        }

        [Fact]
        public void J02_BindToModule_FindsOnTheManagerOrItsChildren_ElseCreatesAChild()
        {
            var sound = Container.BindToManager<Sound>();
            // Sound has no Module, so one is created as a child named "Module (AG)".
            var created = Container.BindToModule<Module>(sound);
            var own = sound.gameObject.AddComponent<OwnModule>();

            Assert.Equal("Module (AG)", created.name);
            Assert.Same(sound.transform, created.transform.parent);
            Assert.Same(created, Container.BindToModule<Module>(sound));
            // OwnModule is found on the manager's own GameObject, so no child is created; the
            // child count of 1 confirms it.
            Assert.Same(own, Container.BindToModule<OwnModule>(sound));
            Assert.Equal(1, sound.transform.childCount);
        }

        [Fact]
        public void J03_DeleteManager_DestroysAtFrameEndOnSubscribe_AndFailsWhenNothingIsLeft()
        {
            var sound = Container.BindToManager<Sound>();
            var module = Container.BindToModule<Module>(sound);
            // The deletion is lazy: after a frame with no subscriber, Sound still exists.
            var deletion = Container.DeleteManager<Sound>();
            EngineLoop.Frame();
            Assert.True(sound != null);

            // Subscribing schedules destruction, yet Sound survives until the frame ends.
            var first = Watch(deletion);
            Assert.True(sound != null);
            EngineLoop.Frame();

            // The module is destroyed along with its parent manager.
            Assert.True(sound == null && module == null);
            Assert.Equal(new[] { "next", "completed" }, first);
            // A second subscription finds no Sound left and fails with MissingDeleteException.
            Assert.Equal(new[] { nameof(Container.MissingDeleteException) }, Watch(deletion));
        }

        [Fact]
        public void DeleteModule_RemovesTheBoundModulesObject_AndFailsWithoutManagerOrModule()
        {
            // Fails first with no manager, then with a manager but no module.
            Assert.Equal(new[] { nameof(Container.MissingDeleteException) }, Watch(Container.DeleteModule<Sound, Module>()));
            var sound = Container.BindToManager<Sound>();
            Assert.Equal(new[] { nameof(Container.MissingDeleteException) }, Watch(Container.DeleteModule<Sound, Module>()));

            var module = Container.BindToModule<Module>(sound);
            // "next" and "completed" arrive on subscribe, before any frame runs; the object goes
            // at frame end.
            Assert.Equal(new[] { "next", "completed" }, Watch(Container.DeleteModule<Sound, Module>()));
            EngineLoop.Frame();

            Assert.True(module == null);
            Assert.True(sound != null);

            // With the module on the manager's own GameObject, deleting it leaves the manager
            // alive.
            var own = sound.gameObject.AddComponent<OwnModule>();
            Watch(Container.DeleteModule<Sound, OwnModule>());
            EngineLoop.Frame();
            Assert.True(own == null && sound != null);
        }

        [Fact]
        public void J04_Lifetimes_ActiveScene_NextActiveScene_AndDontDestroy()
        {
            // Kept is made directly, not through the container; DontDestroy still moves it under
            // the root after a frame.
            var kept = new GameObject("Kept").AddComponent<Kept>();
            var thisScene = Container.BindToManager<SceneLived<int>>();
            var nextScene = Container.BindToManager<NextSceneLived<int>>();
            EngineLoop.Frame();
            Assert.Same(Container.GetRootObject().transform, kept.transform.parent);

            // Loading Second destroys the active-scene manager, while the next-scene manager
            // survives until Third loads.
            SceneManager.LoadScene("Second");
            EngineLoop.Frame();
            Assert.True(thisScene == null);
            Assert.True(nextScene != null);

            SceneManager.LoadScene("Third");
            EngineLoop.Frame();
            Assert.True(nextScene == null);
            Assert.True(kept != null);
        }

        [Fact]
        public void Lifetimes_DisposingUnhooks_AndLiveActiveSceneAlsoRemovesItself()
        {
            var thisScene = Container.BindToManager<SceneLived<string>>();
            var nextScene = Container.BindToManager<NextSceneLived<string>>();
            EngineLoop.Frame();
            // After disposal, LiveActiveScene removes its component, while LiveNextActiveScene
            // stays attached but no longer destroys anything.
            thisScene.Life.Dispose();
            nextScene.Life.Dispose();
            EngineLoop.Frame();

            Assert.Null(thisScene.GetComponent<LiveActiveScene>());
            Assert.NotNull(nextScene.GetComponent<LiveNextActiveScene>());
            SceneManager.LoadScene("Second");
            // Two loads followed by one frame leave both managers alive.
            SceneManager.LoadScene("Third");
            EngineLoop.Frame();
            Assert.True(thisScene != null && nextScene != null);
        }

        [Fact]
        public void J05_HookPrefabs_AreInstantiatedUnderTheManager_AndEachHookGetsIt()
        {
            Prefab("Hook/Notice/Counter", hook => hook.AddComponent<Hooking>());
            // Badge carries Hooking on its child "Icon", so the component is found only through
            // GetComponentsInChildren.
            Prefab("Hook/Notice/Badge", hook => hook.CreateComponent<Hooking>("Icon", hook.transform));

            var notice = Container.BindToManager<Notice>();

            var hooks = notice.GetComponentsInChildren<Hooking>();
            Assert.Equal(2, hooks.Length);
            // Each hook is called exactly once, with the Notice manager.
            Assert.All(hooks, hook => Assert.Equal(new object[] { notice }, hook.Hooked));
            // Instantiated hooks take the prefab name plus "Hooker"; here Counter comes first and
            // Badge second.
            Assert.Equal("CounterHooker", notice.transform.GetChild(0).name);
            Assert.Equal("BadgeHooker", notice.transform.GetChild(1).name);
        }
    }
}
