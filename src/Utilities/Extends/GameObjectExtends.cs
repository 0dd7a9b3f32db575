/*
 * Puts components onto GameObjects: one already there or newly added, a copy instantiated from a
 * Resources prefab, or a new child object. It also strips the suffix Unity adds to a copy's name.
 */
using System;
using UnityEngine;

namespace AlriLin.Utilities.Extends
{
    public static class GameObjectExtends
    {
        public static T AddDisallowMultipleComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            // Uses != null rather than ?? because Unity's overloaded equality treats a destroyed
            // component as null, and ?? would not.
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static T ResourceLoad<T>(this GameObject gameObject, string prefabPath) where T : Component
        {
            var prefab = Resources.Load<GameObject>(prefabPath);
            if (prefab == null)
            {
                throw new ArgumentNullException(nameof(prefabPath), prefabPath);
            }

            // GetComponent gives null when the instantiated copy has no T, and that copy then
            // stays in the scene.
            return UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
        }

        public static void RemoveCloneName(this GameObject gameObject)
        {
            gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
        }

        public static T CreateComponent<T>(this GameObject gameObject, string name, Transform parent) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            return child.AddComponent<T>();
        }
    }
}
