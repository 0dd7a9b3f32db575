/*
 * Unity-serializable vector of three floats, converted to and from Vector3 by copying components.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    [System.Serializable]
    public class SimpleVector3
    {
        /// <summary>
        /// The field: target puts SerializeField on the auto-property's backing field, so Unity
        /// serializes it.
        /// </summary>
        [field: SerializeField] public float X { get; set; }

        [field: SerializeField] public float Y { get; set; }

        [field: SerializeField] public float Z { get; set; }

        /// <summary>
        /// Leaves all three components at zero.
        /// </summary>
        public SimpleVector3()
        {
        }

        public SimpleVector3(Vector3 position)
        {
            SetVector3(position);
        }

        public void SetVector3(Vector3 position)
        {
            X = position.x;
            Y = position.y;
            Z = position.z;
        }

        public Vector3 GetVector3()
        {
            return new Vector3(X, Y, Z);
        }
    }
}
