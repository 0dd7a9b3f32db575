/*
 * Caches a StackHandle for its GameObject. The handle is built on first read from the object's
 * name and instance id, so later reads return the same handle even if the name changes.
 */
using UnityEngine;

namespace AlriLin.URP.Ui
{
    public class StackHandleComponent : MonoBehaviour
    {
        private bool _isInitialized;
        private StackHandle _handle;

        public StackHandle Handle
        {
            get
            {
                if (_isInitialized) return _handle;
                _isInitialized = true;
                _handle = new StackHandle(gameObject.name, gameObject.GetInstanceID());
                return _handle;
            }
        }
    }
}
