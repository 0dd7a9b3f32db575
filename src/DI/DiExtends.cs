/*
 * Lets any object call GetManager<T>(). The receiver is ignored, so the call behaves like
 * Container.BindToManager.
 */
#region

using UnityEngine;

#endregion

namespace AlriLin.DI
{
    public static class DiExtends
    {
        public static T GetManager<T>(this object self) where T : BaseManager
        {
            return Container.BindToManager<T>();
        }
    }
}
