/*
 * Sizes a RectTransform or the reference resolution of a CanvasScaler to a square whose side is
 * the screen's shorter dimension.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.Utilities.Display
{
    public static class Fit
    {
        /// <summary>
        /// A square screen counts as landscape, which gives the same result because width equals
        /// height.
        /// </summary>
        private static bool IsPortrait => UnityEngine.Screen.width < UnityEngine.Screen.height;
        private static float ScreenRatio => (float) UnityEngine.Screen.width / UnityEngine.Screen.height;

        /// <summary>
        ///     Rect Transformサイズを縦横比に合わせる
        /// </summary>
        public static void RectFit(this RectTransform rectTransform)
        {
            if (IsPortrait)
            {
                // For a 1080x1920 portrait screen, the size becomes 1080x1080.
                rectTransform.sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.width);
            }
            else
            {
                rectTransform.sizeDelta = new Vector2(UnityEngine.Screen.height, UnityEngine.Screen.height);
            }
        }

        /// <summary>
        ///     CanvasScalerサイズを縦横比に合わせる
        /// </summary>
        public static void CanvasFit(this CanvasScaler scaler)
        {
            if (IsPortrait)
            {
                scaler.referenceResolution = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.width);
                // Matching width (0) in portrait and height (1) in landscape scales by the shorter
                // side, which is the side that set the reference.
                scaler.matchWidthOrHeight = 0f;
            }
            else
            {
                scaler.referenceResolution = new Vector2(UnityEngine.Screen.height, UnityEngine.Screen.height);
                scaler.matchWidthOrHeight = 1f;
            }
        }
    }
}
