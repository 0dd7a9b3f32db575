/*
 * Performs one scene transition as a cold observable. On subscription it builds a
 * NavigationArgument from the active and target scene names, announces it, and waits for every
 * SceneLifecycle's before-transition observable. It then runs the scene-loading sequence, then the
 * initialize sequence, and finally announces the finished navigation and completes. The scene load
 * itself is a receiver registered on the loading sequence's bus for the life of the subscription.
 * Disposing the subscription tears down the pipeline, that receiver and the argument-replacement
 * subscription.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace AlriLin.Procedure.Scene
{
    public class MoveNavigate
    {
        readonly NavigationProperties _properties;
        public MoveNavigate(NavigationProperties properties)
        {
            _properties = properties;
        }
        public IObservable<Unit> NavigateAsyncAsObservable(Enum afterScene, object argument, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Observable.Create<Unit>(observer =>
            {
                var beforeScene = CurrentBuildName();
                // The enum member's name is used as the scene name, so members must match build
                // scene names exactly.
                String changedScene = afterScene.ToString();

                var state = new NavigationArgument(beforeScene, changedScene, argument);
                _properties.NavigateBeforeProperty.Observer().OnNext(state);
                // Unity's FindObjectsOfType returns only active objects found at subscription
                // time; if there are none, WhenAll proceeds at once.
                var collection = Object.FindObjectsOfType<SceneLifecycle>();
                var tasks = collection.Select(sceneLifecycle => sceneLifecycle.BeforeSceneTransitionAsObservable()).ToArray();
                // Arguments pushed here replace state, and the later steps read state only when
                // they run, so they use the newest one.
                var sceneNameDisposable =
                    _properties.NavigationArgumentBuildSceneProperty.AsObservable.Subscribe(navigationArgument => state = navigationArgument);
                // Registered before the pipeline starts, so the scene load is attached to
                // SceneLoadingSequence.Do before that sequence executes.
                var sceneLoadDisposable = RegisterSceneLoad(changedScene, mode);

                var disposable =
                    Observable
                        .WhenAll(tasks)
                        .SelectMany(_ => _properties.SceneLoadingSequence.ExecuteAsObservable(state, __ => state))
                        .SelectMany(_ => _properties.InitializeSequence.ExecuteAsObservable(state, __ => state))
                        .Subscribe(_ =>
                        {
                            // After-navigation runs before Navigated, and both run before this
                            // observable emits and completes.
                            _properties.NavigateAfterProperty.Observer().OnNext(state);
                            _properties.NavigatedProperty.Observer().OnNext(state);
                            observer.OnNext(Unit.Default);
                            observer.OnCompleted();
                        });

                return new CompositeDisposable(disposable, sceneLoadDisposable, sceneNameDisposable);
            });
        }
        static IObservable<Unit> SceneLoadAsObservable(string buildScene, LoadSceneMode mode)
        {
            // Turns Unity's load operation into an observable mapped to Unit; in Single mode the
            // scenes loaded before are unloaded.
            return SceneManager.LoadSceneAsync(buildScene, mode).AsObservable().AsUnitObservable();
        }
        IDisposable RegisterSceneLoad(string buildScene, LoadSceneMode mode)
        {
            return _properties.SceneLoadingSequence.Do
                .Recieve(_ =>
                    SceneLoadAsObservable(buildScene, mode));
        }
        string CurrentBuildName()
        {
            var currentScene = SceneManager.GetActiveScene();
            return currentScene.name;
        }
    }
}
