using System;
using AlriLin.Utilities.Extends;
using UnityEngine;

namespace AlriLin.DI
{
    public class Scope
    {
        readonly BaseManager _baseManager;

        public Scope(BaseManager baseManager)
        {
            _baseManager = baseManager;
        }

        /// Bind the manager up to the next loaded scene.
        public IDisposable LiveNextActiveScene()
        {
            // Disposing the returned component unhooks the scene event.
            return _baseManager.gameObject.AddDisallowMultipleComponent<LifeCycle.LiveNextActiveScene>();
        }

        /// Bind the manager up to the current scene loaded.
        public IDisposable LiveActiveScene()
        {
            return _baseManager.gameObject.AddDisallowMultipleComponent<LifeCycle.LiveActiveScene>();
        }

        /// To be dontdestory.
        public void DontDestroy()
        {
            // Moves the manager under the root, which survives scene loads. It then lives until
            // destroyed explicitly.
            _baseManager.transform.parent = Container.GetRootObject().transform;
        }
    }
}
