/*
 * Re-runs navigation for the active scene without loading a new one. It raises the Before event,
 * runs the SceneLoading sequence and then the Initialize sequence with one shared argument, and
 * then raises After and Navigated. Nothing happens until the returned observable is subscribed.
 */
namespace AlriLin.Procedure.Scene
{
    using System;
    using UniRx;
    using UnityEngine.SceneManagement;

    public class NoDiscardReloadNavigate
    {
        private readonly NavigationProperties _properties;

        public NoDiscardReloadNavigate(NavigationProperties properties)
        {
            _properties = properties;
        }

        public IObservable<Unit> AsyncAsObservable(object argument, bool isLoadingSequenceEnable, bool isAnonymousBefore = false)
        {
            return Observable.Create<Unit>(observer =>
            {
                // Both scene names come from the active scene because no scene changes. With
                // isAnonymousBefore the previous name is empty instead.
                var state = new NavigationArgument(isAnonymousBefore ? string.Empty : CurrentBuildName(), CurrentBuildName(), argument)
                {
                    IsLoadingSequence = isLoadingSequenceEnable
                };

                _properties.NavigateBeforeProperty.Observer().OnNext(state);
                // ContinueWith starts the Initialize sequence only after SceneLoading emits, and
                // both steps map the argument to itself, so handlers share and can mutate one
                // object.
                return _properties.SceneLoadingSequence.ExecuteAsObservable(state, __ => state).
                    ContinueWith(_ => _properties.InitializeSequence.ExecuteAsObservable(state, __ => state)).Select(_ => Unit.Default).
                    Subscribe(_ =>
                    {
                        // After fires before Navigated, and the caller's observer completes only
                        // after both.
                        _properties.NavigateAfterProperty.Observer().OnNext(state);
                        _properties.NavigatedProperty.Observer().OnNext(state);
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    });
            });
        }

        private string CurrentBuildName()
        {
            return SceneManager.GetActiveScene().name;
        }
    }
}
