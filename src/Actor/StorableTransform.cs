/*
 * Snapshot of a Transform's world position, world Euler angles and local scale, kept in serialized
 * fields. A transform can be saved this way and written back later with ReflectOnTransform.
 */
#region

using System;
using UnityEngine;

#endregion

namespace AlriLin.Actor
{
    [Serializable]
    public sealed class StorableTransform
    {
        [SerializeField] Vector3 _position;

        [SerializeField] float _eulerAnglesX;

        [SerializeField] float _eulerAnglesY;

        [SerializeField] float _eulerAnglesZ;

        [SerializeField] Vector3 _scale;

        public StorableTransform(Transform transform)
        {
            _position = transform.position;
            _eulerAnglesX = transform.eulerAngles.x;
            _eulerAnglesY = transform.eulerAngles.y;
            _eulerAnglesZ = transform.eulerAngles.z;
            _scale = transform.localScale;
        }

        public void ReflectOnTransform(Transform transform)
        {
            transform.position = _position;
            // Rotation is rebuilt from the three stored floats. Position and rotation are restored
            // in world space and scale in local space, the same spaces the constructor read them
            // from.
            transform.eulerAngles = new Vector3(_eulerAnglesX, _eulerAnglesY, _eulerAnglesZ);
            transform.localScale = _scale;
        }
    }
}
