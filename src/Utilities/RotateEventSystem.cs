/*
 * Spins a target about its local forward axis by a fixed Power degrees per drag event; horizontal
 * pointer movement since the last event sets the direction. BeginOnDrag must run first to seed the
 * previous x.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    public class RotateEventSystem
    {
        private Vector3 _offset;
        private float _previousX;
        private Vector3 _screenPoint;
        private Vector3 _beginRotateVector3;
        
        public float Power = 3.0f;
        
        public void BeginOnDrag(UnityEngine.EventSystems.PointerEventData eventData, GameObject targetGameObject)
        {
            _previousX = eventData.position.x;
        }
        
        public void Draging(UnityEngine.EventSystems.PointerEventData eventData, GameObject targetGameObject)
        {
            var touchX = eventData.position.x;
 
            var sign = 1;
            // Moving right gives -Power; moving left or not at all gives +Power. For example, x
            // going from 100 to 120 rotates the target by -3 degrees.
            if (_previousX - touchX < 0)
            {
                sign = -1;
            }
            targetGameObject.transform.Rotate(Vector3.forward, sign * Power);
            _previousX = touchX;
        }
        
    }
}
