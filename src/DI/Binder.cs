/*
 * Finds or creates manager and module components. Managers live on child objects of one static
 * root marked DontDestroyOnLoad. Modules live on the manager's own object or on a child created
 * under it. Fetch methods only search, while AutomaticFetch methods create what they don't find.
 */
#region

using System;
using UnityEngine;

#endregion

namespace AlriLin.DI
{
    public class Binder
    {
        const string DontDestroyedManagerName = "DontDestroyedManager";

        /// <summary>
        /// Static, so every Binder instance shares it. Unity's null check treats a destroyed root
        /// as missing, so the next fetch builds a new root.
        /// </summary>
        static GameObject _rootDontDestroyedGameObject;

        /// 새로운 매니저를 넣고 지우지 않도록 루트 오브젝트를 빌리는 작업
        public GameObject AutomaticFetchDontDestroyRootObject()
        {
            if (_rootDontDestroyedGameObject != null)
            {
                return _rootDontDestroyedGameObject;
            }

            _rootDontDestroyedGameObject = CreateRootGameObject(DontDestroyedManagerName);
            UnityEngine.Object.DontDestroyOnLoad(_rootDontDestroyedGameObject);
            return _rootDontDestroyedGameObject;
        }

        GameObject CreateRootGameObject(string managerTag)
        {
            return new GameObject($"{managerTag} (AG)");
        }

        /// 찾아보고 없으면 빌린다.
        public TManager AutomaticFetchOfManager<TManager>() where TManager : BaseManager
        {
            TManager manager = FetchOfManager<TManager>();
            // Unity's implicit bool treats a destroyed manager as absent, so a new one is added
            // instead.
            return manager ? manager : AddManager<TManager>();
        }

        public TModuler AutomaticFetchOfModule<TModuler>(BaseManager manager) where TModuler : UnityEngine.Component
        {
            TModuler module = manager.GetComponent<TModuler>();
            // Searches the manager's own object, then its children, and only then creates a child
            // object that holds the module.
            module = module ? module : manager.GetComponentInChildren<TModuler>();
            return module ? module : AddModule<TModuler>(manager.gameObject);
        }

        public TManager FetchOfManager<TManager>() where TManager : BaseManager
        {
            TManager manager = AutomaticFetchDontDestroyRootObject().GetComponent<TManager>();
            // Searches the root itself first, then its children. GetComponentInChildren skips
            // inactive objects by default.
            return manager ? manager : AutomaticFetchDontDestroyRootObject().GetComponentInChildren<TManager>();
        }

        public TModuler FetchOfModule<TModuler>(BaseManager manager) where TModuler : UnityEngine.Component
        {
            TModuler module = manager.GetComponent<TModuler>();
            return module ? module : manager.GetComponentInChildren<TModuler>();
        }

        T AddManager<T>() where T : BaseManager
        {
            // The object is named after the type, so Sound becomes "Sound (AG)". When the root is
            // active, the manager's Awake setup runs inside AddComponent.
            var gameObject = new GameObject($"{typeof(T).Name} (AG)");
            gameObject.transform.SetParent(AutomaticFetchDontDestroyRootObject().transform);
            return gameObject.AddComponent<T>();
        }

        T AddModule<T>(GameObject manager) where T : UnityEngine.Component
        {
            var gameObject = new GameObject($"{typeof(T).Name} (AG)");
            gameObject.transform.SetParent(manager.transform);
            return gameObject.AddComponent<T>();
        }
    }
}
