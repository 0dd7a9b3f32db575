/*
 * Scene-level manager that owns a NavigationService. It attaches empty handlers, tied to its
 * lifetime, to both sequences' error streams, and on Start reloads the active scene once with an
 * empty argument and an anonymous previous scene.
 */
namespace AlriLin.Procedure.Scene
{
    using DI;
    using UniRx;

    public class SceneFlow : BaseManager, ISceneFlow
    {
        public NavigationService NavigationService = new NavigationService();

        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);
         
            NavigationService.InitializeSequence.OnError.AsObservable.
                Subscribe(exception => { }).AddTo(this);

            // Repeat resubscribes whenever this error stream completes, so the loading-sequence
            // listener stays attached.
            NavigationService.SceneLoadingSequence.OnError.AsObservable.
                Repeat().Subscribe(exception => { }).AddTo(this);
        }

        private void Start()
        {
            // The arguments disable the loading flag and leave the previous scene name empty.
            NavigationService.Navigator.
                             NoDiscardReloadNavigate.
                             AsyncAsObservable(string.Empty, false, true).
                             Subscribe();
        }
    }
}
