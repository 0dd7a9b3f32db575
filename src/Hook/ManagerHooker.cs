/*
 * Attaches hook prefabs to a manager. Every GameObject in Resources under Hook/<manager type name>
 * is instantiated, parented to the manager, and renamed. Each IManagerHook component on the
 * instance or its children then receives the given hook object.
 */
using System;
using System.Linq;
using AlriLin.DI;
using UnityEngine;

namespace AlriLin.Hook
{
    internal static class ManagerHooker
    {
        public static readonly string DefaultPath = "Hook";
        public static void Instantiate<T>(T baseManager, object hook) 
            where T : BaseManager
        {
            // The runtime type name is used, not T, so a manager of class Notice loads from
            // Hook/Notice even when passed as BaseManager.
            var managerName = baseManager.GetType().Name;
            var path = $"{DefaultPath}/{managerName}";
            var hooks = Resources.LoadAll(
                path, 
                typeof(GameObject));
                
            if (hooks == null) { return; }

            var collection = hooks.Cast<GameObject>().ToArray();
            foreach (var target in collection)
            {
                var hookerObj = UnityEngine.Object.Instantiate(target);
                hookerObj.transform.SetParent(baseManager.gameObject.transform);
                // Unity names a copy "X(Clone)"; this turns it into "XHooker".
                hookerObj.name = 
                hookerObj.name.Replace("(Clone)", "Hooker");
                var hookMethods = hookerObj.GetComponentsInChildren<IManagerHook>();
                foreach (var managerHook in hookMethods) { managerHook.Hook(hook); }
            }
        }
    }
}
