/*
 * Deactivates a GameObject before calling Destroy, so it is inactive at once, while Unity delays
 * the actual destroy until after the current Update loop.
 */
using UnityEngine;

namespace AlriLin.Utilities.Extends
{
    public static class ComponentExtends
    {
        public static void DestroyWithInactive(this Component component, GameObject gameObject)
        {
            gameObject.SetActive(false);
            Object.Destroy(gameObject);
        }
    }
}
