/*
 * Scales a target by a fixed factor per drag event. The target grows when the pointer moves right
 * or stays still, and shrinks when it moves left, within MinSize and MaxSize. BeginOnDrag must
 * seed the previous x before Draging is called.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    public class ScaleEventSystem
    {
        private Vector3 _offset;
        private float _previousX;
        private Vector3 _screenPoint;
        private Vector3 _beginRotateVector3;
        
        public float Power = 0.04f;
        public float MinSize = 0.3f;
        public float MaxSize = 3.0f;
        
        public void BeginOnDrag(UnityEngine.EventSystems.PointerEventData eventData, GameObject targetGameObject)
        {
            _previousX = eventData.position.x;
        }
        
        public void Draging(UnityEngine.EventSystems.PointerEventData eventData, GameObject targetGameObject)
        {
            var touchX = eventData.position.x;
 
            var sign = 1.0f;
            if (_previousX - touchX > 0)
            {
                sign = -1.0f;
            }

            // The step is fixed per event whatever the distance: scale 1 becomes 1.04 when growing
            // or 0.96 when shrinking.
            var scale = targetGameObject.transform.localScale * (1f + sign * Power);
            
            // If any axis leaves the range, all three snap to that limit and the scale becomes
            // uniform; the minimum is checked first, so it takes priority.
            if (scale.x < MinSize || scale.y < MinSize || scale.z < MinSize)
            {
                scale = new Vector3(MinSize, MinSize, MinSize);
            }else if (scale.x > MaxSize || scale.y > MaxSize || scale.z > MaxSize)
            {
                scale = new Vector3(MaxSize, MaxSize, MaxSize);
            }
            
            targetGameObject.transform.localScale = scale;
            
            _previousX = touchX;
        }
        
    }
}
