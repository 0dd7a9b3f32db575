/*
 * Blocks UI input with a transparent overlay. The constructor creates an OverlayCanvas under the
 * given transform and adds its raycast panel. It then follows the inner GuardService, so the
 * raycaster and panel image are on exactly while any guard is held. Callers take guards through
 * GuardService.
 */
using UnityEngine;
using UnityEngine.UI;
using AlriLin.URP.Creator;
using AlriLin.Utilities.Android;
using UniRx;

namespace AlriLin.URP.InputGuard
{
    public class OverlayGuardService
    {
        private readonly GuardService _guardService = new GuardService();

        public BoolReactiveProperty IsEnableProperty => _guardService.IsEnableProperty;
        public IGuardService GuardService => _guardService;
        public OverlayCanvas OverlayCanvas;
        GraphicRaycaster _graphicRaycaster;
        Image _image;

        public OverlayGuardService(Transform transform)
        {
            OverlayCanvas = Setup(transform);
            // A ReactiveProperty emits its current value on Subscribe, so the panel image is
            // disabled at once.
            IsEnableProperty.Subscribe(ChangeGuard);
        }


        private void ChangeGuard(bool isGuarded)
        {
            _graphicRaycaster.enabled = isGuarded;
            _image.enabled = isGuarded;
        }

        private OverlayCanvas Setup(Transform transform)
        {
            var canvas = OverlayCanvas.Create(transform);
            canvas.AddRaycastPanel();
            // AddComponent on an active object runs Awake immediately, which is where the
            // GraphicRaycaster gets added.
            _graphicRaycaster = canvas.GetComponent<GraphicRaycaster>();
            _image = canvas.GetComponent<Image>();
            _graphicRaycaster.enabled = false;
            return canvas;
        }
    }
}
