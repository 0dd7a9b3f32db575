/*
 * Unity-serializable snapshot of position, local scale and Euler angles, stored as SimpleVector3
 * fields and exposed as Vector3 properties that copy values in and out.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    [System.Serializable]
    public class SimpleTransform
    {
        [SerializeField]
        private SimpleVector3 _position = new SimpleVector3(Vector3.zero);

        /// <summary>
        /// Defaults to one, so a fresh instance has unit scale rather than zero.
        /// </summary>
        [SerializeField]
        private SimpleVector3 _localScale = new SimpleVector3(Vector3.one);

        [SerializeField]
        private SimpleVector3 _eulerAngles = new SimpleVector3(Vector3.zero);

        public Vector3 Position
        {
            // Each get builds a new Vector3, so to change the stored value, assign the property
            // instead of editing what it returns.
            get { return _position.GetVector3(); }
            set { _position.SetVector3(value); }
        }

        public Vector3 LocalSccale
        {
            get { return _localScale.GetVector3(); }
            set { _localScale.SetVector3(value); }
        }

        public Vector3 EulerAngles
        {
            get { return _eulerAngles.GetVector3(); }
            set { _eulerAngles.SetVector3(value); }
        }
    }
}
