/*
 * Holds one set of navigation sequences and event subjects. NavigationService creates a single
 * instance and passes it to its Navigator, so every navigation strategy and the service's
 * read-only views publish and observe through the same objects.
 */
namespace AlriLin.Procedure.Scene
{
    using Event;

    public class NavigationProperties
    {
        public readonly Sequence<INavigationArgument, INavigationArgument> SceneLoadingSequence = new Sequence<INavigationArgument, INavigationArgument>();
        public readonly Sequence<INavigationArgument, INavigationArgument> InitializeSequence = new Sequence<INavigationArgument, INavigationArgument>();
        
        public readonly SubjectProperty<INavigationArgument> NavigatedProperty = new SubjectProperty<INavigationArgument>();
        
        /// <summary>
        /// NoDiscardReloadNavigate fires Before before any sequence runs. After and then Navigated
        /// follow once both sequences finish.
        /// </summary>
        public readonly SubjectProperty<INavigationArgument> NavigateBeforeProperty = new SubjectProperty<INavigationArgument>();
        public readonly SubjectProperty<INavigationArgument> NavigateAfterProperty = new SubjectProperty<INavigationArgument>();
        public readonly SubjectProperty<NavigationArgument> NavigationArgumentBuildSceneProperty = new SubjectProperty<NavigationArgument>();
    }
}
