/*
 * Manager that creates both guard services once its bindings are installed: an overlay that blocks
 * touches under this object, and a back-key guard.
 */
using AlriLin.DI;
using UnityEngine;


namespace AlriLin.URP.InputGuard
{
    public class InputGuard : BaseManager
    {
        public OverlayGuardService OverlayGuard;
        public IGuardService AndroidGuard;
        
        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);
            Initialize();
        }

        private void Initialize()
        {
            OverlayGuard = new OverlayGuardService(gameObject.transform);
            AndroidGuard = new BackGuardService();
        }
    }
}
