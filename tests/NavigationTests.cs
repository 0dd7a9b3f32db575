/*
 * Runs SceneFlow's navigation service through a scene move and a reload that keeps the scene,
 * recording the order in which the sequence and navigation events fire. A SceneLifecycle subclass
 * holds the move until its subject completes. An argument-replacing hook and a stalled loading
 * step show that navigation waits on whatever receivers are registered.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Hook;
using AlriLin.Procedure.Scene;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlriLin.Tests
{
    public class NavigationTests : EngineTest
    {
        enum Scenes
        {
            Game
        }

        /// <summary>
        /// A lifecycle object that holds the scene transition until the test completes its
        /// AsyncSubject.
        /// </summary>
        sealed class Curtain : SceneLifecycle
        {
            public readonly AsyncSubject<Unit> Closed = new AsyncSubject<Unit>();

            public override IObservable<Unit> BeforeSceneTransitionAsObservable() => Closed;
        }

        [Fact]
        public void J22_MoveNavigate_WaitsForLifecycles_LoadsTheScene_ThenNavigatesWithTheHookedArgument()
        {
            var service = Container.BindToManager<SceneFlow>().NavigationService;
            var navigated = new List<INavigationArgument>();
            var steps = new List<string>();
            service.Navigated.AsObservable.Subscribe(navigated.Add);
            // The first frame produces the initial navigation into Main, with an anonymous
            // previous scene and no loading sequence.
            EngineLoop.Frame();
            Assert.Single(navigated);
            Assert.True(navigated[0].IsBeforeSceneAnonymous);
            Assert.False(navigated[0].IsLoadingSequence);
            Assert.Equal("Main", navigated[0].AfterScene);

            var curtain = new GameObject("Curtain").AddComponent<Curtain>();
            service.SceneLoadingSequence.Complete.AsObservable.Subscribe(_ => steps.Add("loaded " + SceneManager.GetActiveScene().name));
            service.InitializeSequence.Complete.AsObservable.Subscribe(_ => steps.Add("initialized"));
            service.NavigateBefore.AsObservable.Subscribe(state => steps.Add("before " + state.Argument));
            service.NavigateAfter.AsObservable.Subscribe(_ => steps.Add("after"));
            // The hook replaces the argument only for moves into Game and finishes at once.
            using (NavigationHooker.NavigationArgumentReplaceAsyncEventBus.Recieve(hook =>
            {
                if (hook.AfterScene == nameof(Scenes.Game))
                {
                    hook.ReplaceArgument(hook.Argument + " hooked");
                }

                return Observable.ReturnUnit();
            }))
            {
                service.Navigator.MoveNavigate.NavigateAsyncAsObservable(Scenes.Game, "asked").Subscribe(_ => steps.Add("done"));
                // Three frames later only NavigateBefore has fired, already with the hooked
                // argument, because the curtain still holds the transition.
                EngineLoop.Frames(3);
                Assert.Equal(new[] { "before asked hooked" }, steps);

                // An AsyncSubject emits only after both OnNext and OnCompleted, so both are needed
                // to release the transition.
                curtain.Closed.OnNext(Unit.Default);
                curtain.Closed.OnCompleted();
                EngineLoop.Frame();
            }

            // After release, loading, initialisation, NavigateAfter and the caller's result follow
            // in that order.
            Assert.Equal(new[] { "before asked hooked", "loaded Game", "initialized", "after", "done" }, steps);
            // The curtain lived in Main, so Unity's null comparison shows it was destroyed with
            // that scene.
            Assert.True(curtain == null);
            Assert.Equal(2, navigated.Count);
            Assert.Equal(("Main", "Game", "asked hooked"), (navigated[1].BeforeScene, navigated[1].AfterScene, navigated[1].Argument));
            // The service remembers the latest scene and the hooked argument.
            Assert.Equal(("Game", "asked hooked"), (service.LatestScene, service.LatestArgument));
        }

        [Fact]
        public void NoDiscardReload_AfterAMove_KeepsTheScene_AndWaitsForTheGamesLoadingStep()
        {
            var service = Container.BindToManager<SceneFlow>().NavigationService;
            EngineLoop.Frame();
            // The service first moves into Game, so the reload below starts from Game.
            service.Navigator.MoveNavigate.NavigateAsyncAsObservable(Scenes.Game, null).Subscribe();
            EngineLoop.Frame();
            // The keeper is created in Game after the move; it survives the reload, so the scene
            // is kept rather than loaded again.
            var keeper = new GameObject("Keeper");
            var loading = new AsyncSubject<Unit>();
            var before = new List<INavigationArgument>();
            var navigated = new List<INavigationArgument>();
            var after = new List<INavigationArgument>();
            service.NavigateBefore.AsObservable.Subscribe(before.Add);
            service.NavigateAfter.AsObservable.Subscribe(after.Add);
            service.Navigated.AsObservable.Subscribe(navigated.Add);
            // The loading step's receiver returns a pending AsyncSubject, which stalls the reload
            // until the test completes it.
            using (service.SceneLoadingSequence.Do.Recieve(_ => loading))
            {
                service.Navigator.NoDiscardReloadNavigate.AsyncAsObservable(5, true).Subscribe();
                EngineLoop.Frames(2);
                Assert.Single(before);
                // NavigateBefore has fired but Navigated waits on the loading step.
                Assert.Empty(navigated);

                loading.OnNext(Unit.Default);
                loading.OnCompleted();
            }

            var reloaded = Assert.Single(navigated);
            // The same argument object passes through NavigateBefore, Navigated and NavigateAfter.
            Assert.Same(before[0], reloaded);
            Assert.Same(reloaded, Assert.Single(after));
            // The argument 5 and the loading flag true are the values passed to the reload, and
            // the scene stays Game on both sides.
            Assert.Equal(("Game", "Game", 5, true), (reloaded.BeforeScene, reloaded.AfterScene, reloaded.Argument, reloaded.IsLoadingSequence));
            Assert.False(reloaded.IsBeforeSceneAnonymous);
            Assert.True(keeper != null);
        }
    }
}
