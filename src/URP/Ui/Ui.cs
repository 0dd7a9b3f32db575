/*
 * Manager that owns the single WindowEvent and ScreenEvent that presenters reach through
 * GetManager. It creates a ScenePresenter child while installing bindings and marks its scope with
 * DontDestroy.
 */
using AlriLin.DI;
using AlriLin.URP.Scene;
using AlriLin.URP.Screen;

using AlriLin.URP.Window;
using AlriLin.Utilities.Extends;

namespace AlriLin.URP.Ui
{
    public sealed class Ui : BaseManager
    {
        public WindowEvent WindowEvent { get; } = new WindowEvent();
        public ScreenEvent ScreenEvent { get; } = new ScreenEvent();

        public ScenePresenter ScenePresenter;

        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);
            // The ScenePresenter is created under this manager's transform with the object name
            // "ScenePresenter".
            ScenePresenter = gameObject.CreateComponent<ScenePresenter>("ScenePresenter", transform);
        }

        protected override void SetupLifeCycle(Scope scope)
        {
            base.SetupLifeCycle(scope);
            scope.DontDestroy();
        }
    }
}
