using UnityEngine;

namespace AlriLin.Utilities
{
    public static class InputController
    {
        public static int TouchCount()
        {
            return GetTouchCount(true);
        }

        private static int GetTouchCount(bool realTouch)
        {
            int touches = 0;
            // TouchCount always passes true, so the mouse branch is reached only by other callers.
            if (realTouch)
            {
                touches = Input.touchCount;
            }
            else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                touches = 1;
            }

            return touches;
        }
    }
}
