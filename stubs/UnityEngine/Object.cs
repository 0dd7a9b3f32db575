// Stand-in for the Unity engine (not the engine): UnityEngine.Object with the engine's null semantics,
// deferred Destroy, Instantiate with serialized-field copying, and object lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int _nextInstanceId;
        readonly int _instanceId = ++_nextInstanceId;
        string _name = string.Empty;

        /// <summary>True once the engine has really destroyed the object (at the end of a frame).</summary>
        internal bool IsDestroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _instanceId;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);

        public override int GetHashCode() => _instanceId;

        static bool IsAlive(Object o) => (object) o != null && !o.IsDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            var xAlive = IsAlive(x);
            var yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Takes effect at the end of the frame in which the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
            {
                gameObject.transform.root.gameObject.SceneData = SceneManagement.SceneManager.DontDestroyOnLoadScene;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Live objects on active GameObjects in the loaded scenes; prefabs are not found.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
            {
                return EngineLoop.GameObjects.Where(go => go.activeInHierarchy).OfType<T>().ToArray();
            }

            return EngineLoop.Components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }

        /// <summary>
        /// A live copy of a GameObject (or of a component's GameObject, returning the copied component):
        /// each component is constructed anew and receives the original's serialized fields, with
        /// references into the original hierarchy pointing at the copies; then Awake runs.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                throw new ArgumentException("Only GameObjects and components can be instantiated.");
            }

            var map = new Dictionary<Object, Object>();
            var copyRoot = CopyHierarchy(sourceRoot, null, map);
            copyRoot.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopySerializedFields(source, pair.Value, source.GetType(), map, 0);
                }
            }

            copyRoot.Activate();
            return (T) map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.ActiveSelfValue = source.activeSelf;
            if (source.transform is RectTransform sourceRect)
            {
                copy.ReplaceTransform(new RectTransform { sizeDelta = sourceRect.sizeDelta });
            }

            copy.transform.position = source.transform.position;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }

            foreach (var component in source.ComponentList.Where(c => !(c is Transform)))
            {
                map[component] = copy.AttachNew(component.GetType());
            }

            foreach (Transform child in source.transform)
            {
                CopyHierarchy(child.gameObject, copy.transform, map);
            }

            return copy;
        }

        static void CopySerializedFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) ||
                        !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || !IsSerializable(field.FieldType))
                    {
                        continue;
                    }

                    field.SetValue(target, CloneValue(field.GetValue(source), map, depth));
                }
            }
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }

            return !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return map.TryGetValue(unityObject, out var mapped) ? mapped : unityObject;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                    }

                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList) Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CloneValue(item, map, depth));
                    }

                    return listCopy;
            }

            var type = value.GetType();
            if (type.IsValueType || depth > 7)
            {
                return value;
            }

            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopySerializedFields(value, copy, type, map, depth + 1);
            return copy;
        }
    }
}
