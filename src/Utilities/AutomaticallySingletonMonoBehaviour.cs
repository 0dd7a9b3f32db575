/*
 * Gives a MonoBehaviour type T one instance that survives scene loads, found in the scene or
 * created the first time Instance is read.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    public abstract class AutomaticallySingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Unity's null check is true for a destroyed instance, so the next Instance read looks it
        /// up again.
        /// </summary>
        private static bool IsInitialized => _initialized && _instance != null;

        public static T Instance
        {
            get
            {
                Initialize();
                return _instance;
            }
        }

        private static void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            AutomaticallySingletonMonoBehaviour<T> manager;
            try
            {
                // FindObjectOfType must run on the main thread; a failure is logged and rethrown
                // with that hint.
                manager = FindObjectOfType<AutomaticallySingletonMonoBehaviour<T>>();
            }
            catch
            {
                var e = new System.Exception("AutomaticallySingletonは生成に失敗しました。メインスレッドから実行してください");
                Debug.LogException(e);
                throw e;
            }

            if (manager == null)
            {
                // With none in the scene, a new object named after T is created, and adding T runs
                // its Awake at once.
                var obj = new GameObject(string.Format("{0} (AG)", typeof(T).Name));
                obj.AddComponent<T>();
            }
            else
            {
                // An existing component that has not yet run Awake is registered by calling Awake
                // directly.
                manager.Awake();
            }
        }

        private static bool _initialized;
        private static T _instance;

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = gameObject.GetComponent<T>();
                _initialized = true;
                DontDestroyOnLoad(gameObject);
            }
            else if (_instance != this)
            {
                // Only the duplicate component is removed; its GameObject stays.
                Destroy(this);
                Debug.LogError(typeof(T) + " は既に他のGameObjectにアタッチされているため、コンポーネントを破棄しました. " +
                               "アタッチされているGameObjectは " + Instance.gameObject.name + " です.");
            }
        }
    }
}
