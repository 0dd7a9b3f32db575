// Stand-in for the Unity engine (not the engine): GameObject, components and their lifecycle
// (Awake on an active object, Start before the first frame, Update, OnDestroy), Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool ActiveSelfValue = true;
        internal bool IsAssetRoot;
        SceneData _sceneData;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            _sceneData = SceneManager.ActiveSceneData;
            EngineLoop.Register(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => ActiveSelfValue;

        public bool activeInHierarchy => ActiveSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The scene of a root object; children belong to their root's scene.</summary>
        internal SceneData SceneData
        {
            get => _sceneData;
            set => _sceneData = value;
        }

        /// <summary>A registered prefab, or a part of one: it runs no Awake, Start or frame work.</summary>
        internal bool IsAsset => transform.root.gameObject.IsAssetRoot;

        internal bool IsLive => !IsDestroyed && !IsAsset && activeInHierarchy;

        /// <summary>
        /// Deactivating sends no message, and activating only runs any Awake not yet run, unlike
        /// Unity, which also sends OnDisable and OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            ActiveSelfValue = value;
            Activate();
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract)
            {
                Debug.LogError($"Cannot add component of abstract type {componentType.Name}.");
                return null;
            }

            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError($"{componentType.Name} cannot be added twice to {name}.");
                return null;
            }

            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }

            if (componentType == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }

                return transform;
            }

            var component = AttachNew(componentType);
            if (IsLive)
            {
                component.Awaken();
            }

            return component;
        }

        internal Component AttachNew(Type componentType)
        {
            var component = (Component) Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.Owner = this;
            ComponentList.Add(component);
            EngineLoop.Register(component);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            var old = transform;
            replacement.Owner = this;
            replacement.position = old.position;
            replacement.eulerAngles = old.eulerAngles;
            replacement.localScale = old.localScale;
            foreach (Transform child in old)
            {
                child.SetParent(replacement, false);
            }

            var parent = old.parent;
            old.SetParent(null, false);
            ComponentList[ComponentList.IndexOf(old)] = replacement;
            transform = replacement;
            replacement.SetParent(parent, false);
            old.IsDestroyed = true;
        }

        /// <summary>Runs Awake on every component of the hierarchy that has become active.</summary>
        internal void Activate()
        {
            if (!IsLive)
            {
                return;
            }

            foreach (var component in ComponentList.ToList())
            {
                component.Awaken();
            }

            foreach (Transform child in transform)
            {
                child.gameObject.Activate();
            }
        }

        public T GetComponent<T>() => (T) (object) GetComponent(typeof(T));

        public Component GetComponent(Type type) => ComponentList.FirstOrDefault(c => !c.IsDestroyed && type.IsInstanceOfType(c));

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        /// <summary>This object first, then its children depth first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }

            found.AddRange(ComponentList.Where(c => !c.IsDestroyed).OfType<T>());
            foreach (Transform child in transform)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        internal GameObject Owner;
        internal bool Awakened;
        internal bool Started;

        public GameObject gameObject => Owner;

        public Transform transform => Owner.transform;

        public override string name
        {
            get => Owner.name;
            set => Owner.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Awaken()
        {
            if (Awakened || IsDestroyed)
            {
                return;
            }

            Awakened = true;
            SendMessage("Awake");
        }

        /// <summary>Calls the engine message of that name (private ones too), as the engine does.</summary>
        internal void SendMessage(string message)
        {
            var method = FindMessage(GetType(), message);
            if (method == null || !(this is MonoBehaviour))
            {
                return;
            }

            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo FindMessage(Type type, string message)
        {
            lock (Messages)
            {
                if (Messages.TryGetValue((type, message), out var cached))
                {
                    return cached;
                }

                MethodInfo method = null;
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }

                return Messages[(type, message)] = method;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        /// <summary>
        /// A plain stored world position with no local position: unlike Unity, moving a parent
        /// leaves its children's positions unchanged.
        /// </summary>
        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        internal void Detach()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so the stored position is always kept, unlike Unity,
            // where false keeps the local position and so moves the object in the world.
            var scene = root.gameObject.SceneData;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (parent == null)
            {
                gameObject.SceneData = scene;
            }

            gameObject.Activate();
        }

        /// <summary>Turns by angle degrees about axis; the Euler angles are kept as they are.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis times angle to the Euler angles, with no quaternion, no normalised axis
            // and no wrap into 0 to 360. Unity rotates by a quaternion in local space, so its
            // eulerAngles read back in that range and can differ once several axes are involved.
            eulerAngles += axis * angle;
        }

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        internal bool IsActive => !IsDestroyed && m_Enabled && gameObject.IsLive;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(routine, this);

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// Runs on the frame loop: the first step at once, then one step a frame after Update; yielding an
    /// IEnumerator runs it nested, yielding an AsyncOperation or a Coroutine waits until it is done.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        readonly MonoBehaviour _owner;
        object _waitFor;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            _stack.Push(routine);
            _owner = owner;
        }

        internal bool IsDone { get; private set; }

        internal void Stop() => IsDone = true;

        internal void Step()
        {
            if (IsDone || _owner == null || !_owner.gameObject.activeInHierarchy)
            {
                IsDone = true;
                return;
            }

            // Any other yielded value, null or any object, only waits for the next frame, unlike
            // Unity, where WaitForSeconds, for example, waits out its time.
            if (_waitFor is AsyncOperation operation && !operation.isDone || _waitFor is Coroutine coroutine && !coroutine.IsDone)
            {
                return;
            }

            _waitFor = null;
            while (_stack.Count > 0 && !IsDone)
            {
                var top = _stack.Peek();
                bool hasNext;
                try
                {
                    hasNext = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    IsDone = true;
                    return;
                }

                if (!hasNext)
                {
                    _stack.Pop();
                    continue;
                }

                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }

                _waitFor = top.Current;
                return;
            }

            IsDone = true;
        }
    }
}
