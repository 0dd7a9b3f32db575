/*
 * Holds a CompositeDisposable that is released in Dispose. The constructor ignores its manager
 * argument.
 */
#region

using System;
using UniRx;

#endregion

namespace AlriLin.DI
{
    public class ModuleInject : IDisposable
    {
        readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        public ModuleInject(BaseManager baseManager)
        {
        }

        public void Dispose()
        {
            _compositeDisposable.Dispose();
        }
    }
}
