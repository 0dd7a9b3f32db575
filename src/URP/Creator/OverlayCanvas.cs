/*
 * Builds a screen-space overlay canvas on its own GameObject. Create makes the object under a
 * parent and adds this component. Awake attaches Canvas, CanvasScaler, GraphicRaycaster and
 * CanvasGroup. Start then switches to overlay mode, applies sort order 200 and fits the rect and
 * scaler. AddRaycastPanel adds an invisible Image, so the canvas can catch raycasts without
 * drawing anything. SortingOrder reads _canvas and so needs Awake to have run.
 */
using AlriLin.Utilities.Extends;
using AlriLin.Utilities.Display;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.Creator
{
    public class OverlayCanvas : MonoBehaviour
    {
        private const int DefaultSortOrder = 200;
        float _ratio;
        CanvasScaler _scaler;
        RectTransform _rect;
        Canvas _canvas;
        public CanvasGroup CanvasGroup;

        private void Awake()
        {
            _canvas = this.gameObject.AddDisallowMultipleComponent<Canvas>();
            _scaler = this.gameObject.AddDisallowMultipleComponent<CanvasScaler>();
            _rect = GetComponent<RectTransform>();
            this.gameObject.AddDisallowMultipleComponent<GraphicRaycaster>();
            CanvasGroup = this.gameObject.AddDisallowMultipleComponent<CanvasGroup>(); //Unityがうるさいから使わなくてもアタッチ
        }

        private void Start()
        {
            _canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // The default of 200 draws this canvas above overlay canvases with lower orders.
            SortingOrder = DefaultSortOrder;
            Fit();
        }

        public int SortingOrder
        {
            get => _canvas.sortingOrder;
            set => _canvas.sortingOrder = value;
        }

        public Image AddRaycastPanel()
        {
            var image = gameObject.AddComponent<Image>();
            Color color = image.color;
            // Only alpha is set to 0 and the existing RGB is kept, so the panel is fully
            // transparent but still a raycast target.
            image.color = new Color(color.r, color.g, color.b, 0);

            return image;
        }

        private void Fit()
        {
            _rect.RectFit();
            _scaler.CanvasFit();
        }

        public static OverlayCanvas Create(Transform parent, string name = "OverlayCanvas")
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<OverlayCanvas>();
        }
    }
}
