/*
 * Detects a back-and-forth stroke over a target and publishes the pointer event once enough
 * alternations occur. BeginOnDrag records the start position and the cursor offset. Draging
 * classifies each pointer position as left or right of that start and counts side changes. EndDrag
 * makes one last check and then resets. The calls must come in that order for each drag, and
 * Camera.main must exist.
 */
using System;
using AlriLin.Event;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Utilities
{
    public class StrokeEventSystem
    {
        private enum Direction
        {
            Left,
            Right,
            None
        }

        /// <summary>
        /// StrokeLength is in world units and is measured from the drag start position, not from
        /// the previous turn.
        /// </summary>
        public float StrokeLength = 20.0f;
        public int MaxStrokeCount = 3;
        public bool CompleteAndRestart = true;

        private Vector3 _screenPoint;
        private Vector3 _beginPosition;
        private Vector3 _offset;
        private float _lastTimeClick;
        private int _strokeLeftCount;
        private int _strokeRightCount;

        private readonly SubjectProperty<PointerEventData> _strokeSubjectProperty =
            new SubjectProperty<PointerEventData>();

        /// <summary>
        /// Starts as Left, the enum default, so the first counted stroke must go right; EndDrag
        /// does not reset it.
        /// </summary>
        private Direction _beginDirection;

        private bool _isStroked;

        public IReadOnlySubjectProperty<PointerEventData> StrokeEvent
        {
            get { return _strokeSubjectProperty; }
        }

        public bool CanDrag { get; private set; }

        public void BeginOnDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            // Only a drag with exactly one touch is tracked; otherwise Draging, including
            // EndDrag's final call, returns at once.
            CanDrag = InputController.TouchCount() == 1;
            if (!CanDrag)
            {
                return;
            }

            _screenPoint = Camera.main.WorldToScreenPoint(targetGameObject.transform.position);

            //マウス上のワールド座標位置を保存
            var curScreenPointX = Input.mousePosition.x;
            var curScreenPointY = Input.mousePosition.y;
            // Using the object's screen depth puts the cursor's world point on the object's plane,
            // and the offset keeps the grab point aligned.
            _offset = targetGameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(curScreenPointX, curScreenPointY,
                    _screenPoint.z));
            _beginPosition = targetGameObject.transform.position;
        }

        public void Draging(PointerEventData eventData, GameObject targetGameObject)
        {
            // After a completion without restart, moves are ignored until EndDrag clears the flag.
            if (!CanDrag || _isStroked)
            {
                return;
            }

            var curScreenPointX = eventData.position.x;
            var curScreenPointY = eventData.position.y;
            var currentScreenPoint = new Vector3(curScreenPointX, curScreenPointY, _screenPoint.z);
            var currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint) + _offset;

            var direction = (currentPosition - _beginPosition);
            var distance = direction.magnitude;

            // A zero distance gives NaN here, but the length check below then fails unless
            // StrokeLength is zero or less.
            var normalDirection = direction / distance;
            var vectorDirection = Vector3Direction(normalDirection);

            // Counts only when the pointer is far enough away and on the other side from the last
            // count; with a length of 20, moving 25 right of the start and then 25 left counts
            // Right, then Left.
            if (distance >= StrokeLength && _beginDirection != vectorDirection)
            {
                _beginDirection = vectorDirection;
                switch (vectorDirection)
                {
                    case Direction.Left:
                        _strokeLeftCount++;
                        break;
                    case Direction.Right:
                        _strokeRightCount++;
                        break;
                    case Direction.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Fires only once both counts reach MaxStrokeCount; with 3, that takes six alternating
            // crossings.
            if (_strokeLeftCount < MaxStrokeCount || _strokeRightCount < MaxStrokeCount)
            {
                return;
            }

            _strokeSubjectProperty.Observer().OnNext(eventData);
            // Restarting clears the counts but keeps the last direction, so the next count must be
            // on the opposite side.
            if (CompleteAndRestart)
            {
                _strokeLeftCount = _strokeRightCount = 0;
                _isStroked = false;
            }
            else
            {
                _isStroked = true;
            }
        }

        public void EndDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            // Gives the final pointer position one last chance to complete the stroke before the
            // state is cleared.
            Draging(eventData, targetGameObject);
            CanDrag = false;
            _strokeLeftCount = _strokeRightCount = 0;
            _isStroked = false;
        }

        private Direction Vector3Direction(Vector3 direction)
        {
            // Never returns None; an x of exactly zero counts as Right.
            return direction.x < 0 ? Direction.Left : Direction.Right;
        }
    }
}
