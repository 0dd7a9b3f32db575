/*
 * Groups callback delegate types by payload: each plain variant takes one value, and each
 * GameObject variant takes the source GameObject first. Inside AlriLin.Utilities the name Delegate
 * resolves to this class ahead of System.Delegate, which is how Timer reaches
 * Delegate.VoidDelegate.
 */
namespace AlriLin.Utilities
{
    public static class Delegate
    {
        public delegate void BoolDelegate(bool value);

        public delegate void BoolGameObjectDelegate(UnityEngine.GameObject gameObject, bool value);

        public delegate void FloatDelegate(float value);

        public delegate void FloatGameObjectDelegate(UnityEngine.GameObject gameObject, float value);

        public delegate void KeyCodeDelegate(UnityEngine.KeyCode value);

        public delegate void KeyCodeGameObjectDelegate(UnityEngine.GameObject gameObject, UnityEngine.KeyCode value);

        /// <summary>
        /// The Object variants take GameObject values.
        /// </summary>
        public delegate void ObjectDelegate(UnityEngine.GameObject value);

        public delegate void ObjectGameObjectDelegate(UnityEngine.GameObject gameObject, UnityEngine.GameObject gameObject2);

        public delegate void StringDelegate(string value);

        public delegate void StringGameObjectDelegate(UnityEngine.GameObject gameObject, string value);

        /// <summary>
        /// The Vector variants carry a Vector2.
        /// </summary>
        public delegate void VectorDelegate(UnityEngine.Vector2 value);

        public delegate void VectorGameObjectDelegate(UnityEngine.GameObject gameObject, UnityEngine.Vector2 value);

        public delegate void VoidDelegate();

        public delegate void VoidGameObjectDelegate(UnityEngine.GameObject gameObject);
    }
}
