/*
 * Loads a TransitionerUi prefab from a resource path, parents it under this manager's GameObject
 * and returns it for the caller to drive.
 */
using AlriLin.DI;

using AlriLin.Utilities.Extends;

using UnityEngine;

namespace AlriLin.URP.Transition
{
    public class Transition : BaseManager
    {
        public TransitionerUi Open(string prefabPath)
        {
            var obj = gameObject.ResourceLoad<TransitionerUi>(prefabPath);
            obj.transform.SetParent(gameObject.transform);
            return obj;
        }
    }
}
