/*
 * Base for managers. On Awake each one builds its inject and scope helpers and makes sure the
 * shared root exists. It then calls the subclass hooks in order: bind, choose a lifetime, hook,
 * and react.
 */
#region

using AlriLin.Hook;
using UniRx;
using UnityEngine;

#endregion

namespace AlriLin.DI
{
    public abstract class BaseManager : MonoBehaviour
    {
        ModuleInject _inject;
        Scope _scope;

        void Awake()
        {
            _inject = new ModuleInject(this);
            _scope = new Scope(this);
            // AddTo disposes the ModuleInject when this manager's GameObject is destroyed.
            _inject.AddTo(this);

            Container.GetRootObject();
            InstallBindings(_inject);
            SetupLifeCycle(_scope);
            
            ManagerHooker.Instantiate(this, HookPresent());
            Hooked();
        }

        protected virtual void InstallBindings(ModuleInject inject)
        {
        }

        protected virtual void SetupLifeCycle(Scope scope)
        {
        }

        protected virtual object HookPresent()
        {
            return this;
        }

        protected virtual void Hooked()
        {
        }
    }
}
