#region

using System;
using AlriLin.Utilities;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

#endregion

namespace AlriLin.Gesture
{
    /// <summary>
    ///    드래그 이벤트를 생성하는데 필요한 인터페이스의 스크립트를 제공하는 클래스
    /// </summary>
    public class TouchUnit : MonoBehaviour,  IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// Object reported when a drag ends. When unset or destroyed, this gameObject is used.
        /// </summary>
        [SerializeField] GameObject _replacedGameObject;

        readonly DragEventSystem _dragEventSystem = new DragEventSystem();
        readonly TapEventSystem _tapEventSystem = new TapEventSystem();
        readonly StrokeEventSystem _strokeEventSystem = new StrokeEventSystem();

        public IDragEventSystem DragEventSystem
        {
            get { return _dragEventSystem; }
        }

        public ITapEventSystem TapEventSystem
        {
            get { return _tapEventSystem; }
        }

        public IStrokeEventSystem StrokeEventSystem
        {
            get { return _strokeEventSystem; }
        }

        GameObject Target
        {
            get { return _replacedGameObject == null ? gameObject : _replacedGameObject; }
        }

        /// <summary>
        /// 드래그 이벤트 시작시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Stroke is handled before drag on every callback, so stroke subscribers see each
            // event first. Begin and move always report this gameObject; only end uses Target.
            _strokeEventSystem.BeginOnDrag(eventData, gameObject);
            _dragEventSystem.BeginOnDrag(eventData, gameObject);
        }

        /// <summary>
        /// 드래깅 이벤트 진행중에 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            _strokeEventSystem.Draging(eventData, gameObject);
            _dragEventSystem.Draging(eventData, gameObject);
        }

        /// <summary>
        /// 드래그 이벤트 종료시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            _strokeEventSystem.EndDrag(eventData, Target);
            _dragEventSystem.EndDrag(eventData, Target);
        }

        /// <summary>
        /// 터치 이벤드 종료시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            _tapEventSystem.OnPointerUp(eventData);
        }

        /// <summary>
        /// 터치 이벤트 시작시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            _tapEventSystem.OnPointerDown(eventData);
        }
    }

    /// <summary>
    /// Works out where the target should be so the grab point stays under the finger. Locked axes
    /// stay at their start value.
    /// </summary>
    public class DragEventSystem : IDragEventSystem
    {
        public bool XAxisEnable { get; set; } = true;

        public bool YAxisEnable { get; set; } = true;

        public bool ZAxisEnable { get; set; } = true;

        readonly Subject<Tuple<PointerEventData, GameObject, Vector3>> _onDragSubject =
            new Subject<Tuple<PointerEventData, GameObject, Vector3>>();

        public bool CanDrag { get; private set; }

        public IObservable<Tuple<PointerEventData, GameObject, Vector3>> OnDragAsObservable//드래그 예약된 이벤트('이벤트 구독 리스너'용)
        {
            get { return _onDragSubject; }
        }

        Vector3 _screenPoint;//드래그 하기전 미리 불러와서 사전에 저장해서 대기

        Vector3 _beginPosition;

        Vector3 _offset;

        float _lastTimeClick;
        
        /// <summary>
        /// 드래그 시작시 실행되는 메서드, 객체의 초기화 작용을 한다.
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="targetGameObject"></param>
        public void BeginOnDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            // Only a single touch starts a drag. TouchCount reads Input.touchCount, so a mouse
            // with no touch gives 0 and never drags.
            if (InputController.TouchCount() != 1)
            {
                CanDrag = false;
            }
            else
            {
                CanDrag = true;
            }

            if (!CanDrag)
            {
                return;
            }

            // Keeping the object's screen depth makes ScreenToWorldPoint return points at the
            // object's distance from the camera. Camera.main must exist.
            _screenPoint = Camera.main.WorldToScreenPoint(targetGameObject.transform.position);// 드래깅 시작시 타겟의 스크린 위치값을 캐싱

            // The start reads Input.mousePosition; later moves read eventData.position.
            float x = Input.mousePosition.x;//마우스 좌표로 변환
            float y = Input.mousePosition.y;

            // 드래깅 시작시 타겟 오브젝트와 마우스간의 월드 좌표에서의 거리간 오프셋↓
            _offset = targetGameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(x, y, _screenPoint.z));
            // For an object at (2,0,5) grabbed at world (1.5,0,5), the offset is (0.5,0,0). This
            // keeps the object half a unit right of the finger instead of snapping to it.
            _beginPosition = targetGameObject.transform.position;// 타겟 오브젝트를 캐싱
        }

        /// <summary>
        /// 드래깅 이벤트가 진행중일 때 실행되는 메서드, 실제 드래깅 이벤트를 처리해주는 메서드
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="targetGameObject"></param>
        public void Draging(PointerEventData eventData, GameObject targetGameObject)
        {
            if (!CanDrag)
            {
                return;
            }

            float x = eventData.position.x;
            float y = eventData.position.y;

            //캐싱해둔 스크린 위치값에 드래깅 이벤트가 진행중인 터치의 현재 위치값에 타겟 오브젝트와의 오프셋값을 더해준다.
            var currentScreenPoint = new Vector3(x, y, _screenPoint.z);
            var value = Camera.main.ScreenToWorldPoint(currentScreenPoint) + _offset;
            // A disabled axis keeps its start value. With YAxisEnable false, y stays fixed however
            // the finger moves.
            var vector = new Vector3(XAxisEnable ? value.x : _beginPosition.x, YAxisEnable ? value.y : _beginPosition.y,
                ZAxisEnable ? value.z : _beginPosition.z);
            // Only reports the wanted position. Subscribers must move the object themselves.
            _onDragSubject.OnNext(new Tuple<PointerEventData, GameObject, Vector3>(eventData, targetGameObject, vector));//드래그 리액터에 넘김
        }

        /// <summary>
        /// 드래그 이벤트가 종료되었을때 실행되는 메서드
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="targetGameObject"></param>
        public void EndDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            // Emits one last position at the release point before dragging is switched off.
            Draging(eventData, targetGameObject);
            CanDrag = false;
        }
    }

    /// <summary>
    /// Counts left and right swings during one drag. It fires when both counts reach
    /// MaxStrokeCount.
    /// </summary>
    public class StrokeEventSystem : IStrokeEventSystem
    {
        Vector3 _screenPoint;

        Vector3 _beginPosition;

        Vector3 _offset;

        float _lastTimeClick;

        int _strokeLeftCount;

        int _strokeRightCount;

        Direction _beginDirection;

        bool _isStroked;

        /// <summary>
        /// Compared against a distance in world space, so this is in world units.
        /// </summary>
        public float StrokeLength { get; set; } = 20f;

        public int MaxStrokeCount { get; set; } = 3;

        public bool CompleteAndRestart { get; set; } = true;

        readonly Subject<PointerEventData> _strokeEventer = new Subject<PointerEventData>();

        public Subject<PointerEventData> StrokeEvent
        {
            get { return _strokeEventer; }
        }

        public bool CanDrag { get; private set; }

        /// <summary>
        /// 대충 드래그 시작할때 나오는 메서드
        /// 필요한 설정 지정
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="targetGameObject"></param>
        public void BeginOnDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            CanDrag = InputController.TouchCount() == 1;
            if (!CanDrag)
            {
                return;
            }

            _screenPoint = Camera.main.WorldToScreenPoint(targetGameObject.transform.position);

            float x = Input.mousePosition.x;
            float y = Input.mousePosition.y;

            _offset = targetGameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(x, y, _screenPoint.z));
            _beginPosition = targetGameObject.transform.position;
        }

        /// <summary>
        /// 드래그 중일 때 나오는 메서드
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="targetGameObject"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void Draging(PointerEventData eventData, GameObject targetGameObject)
        {
            if (!CanDrag || _isStroked)
            {
                return;
            }

            float x = eventData.position.x;
            float y = eventData.position.y;

            var currentScreenPoint = new Vector3(x, y, _screenPoint.z);
            var value = Camera.main.ScreenToWorldPoint(currentScreenPoint) + _offset;
            // Measured from the drag start, not from the last turn, so each swing must end
            // StrokeLength away from the start on the new side.
            var diff = value - _beginPosition;

            var dirMagnitude = diff.magnitude;
            // A zero diff gives NaN here. With a positive StrokeLength, the length check below
            // then fails and nothing is counted.
            var withDirDiff = diff / dirMagnitude;
            Direction direction = Vector3Direction(withDirDiff);
            // Counts only a change of side. _beginDirection starts as Left and is not reset by
            // EndDrag, so the first counted swing follows the side recorded last. With 3:
            // R,L,R,L,R,L fires.
            if (dirMagnitude >= StrokeLength && _beginDirection != direction)
            {
                _beginDirection = direction;
                switch (direction)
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


            // Both counts must reach the maximum; 3 rights and 2 lefts do not fire.
            if (_strokeLeftCount < MaxStrokeCount || _strokeRightCount < MaxStrokeCount)
            {
                return;
            }

            //이벤트 stroke 설정한 횟수만큼 변수와 dir이 반복되면, 이벤트가 발생함.
            _strokeEventer.OnNext(eventData);

            // Resetting allows another full set within the same drag. Otherwise further events
            // wait until EndDrag.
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
            // The release position can still complete a set and fire before the counts reset.
            Draging(eventData, targetGameObject);
            CanDrag = false;
            _strokeLeftCount = _strokeRightCount = 0;
            _isStroked = false;
        }

        private StrokeEventSystem.Direction Vector3Direction(Vector3 direction)
        {
            //Left or Right(direction)
            return (direction.x < 0 ? Direction.Left
                : Direction.Right);
        }

        private enum Direction
        {
            Left,
            Right,
            None
        }
    }

    /// <summary>
    /// 터치 탭 이벤트를 구현 및 관리하는 클래스
    /// </summary>
    public class TapEventSystem : ITapEventSystem
    {
        public float IntervalAction { get; set; } = 0.3f;

        public class TapEventData
        {
            public PointerEventData DownData;
            public PointerEventData UpData;
        }

        readonly Subject<TapEventData> _onTapSubject = new Subject<TapEventData>();

        float _nextTime;

        readonly TapEventData _tapEventData = new TapEventData();

        public IObservable<TapEventData> OnTapAsObservable
        {
            get { return _onTapSubject; }
        }

        public bool CanTap { get; private set; }

        /// <summary>
        /// 다운 이벤트 발생시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Only a single touch arms the tap. A down with another touch count clears it.
            CanTap = Utilities.InputController.TouchCount() == 1;

            if (!CanTap)
            {
                return;
            }

            _tapEventData.DownData = eventData;
            // realtimeSinceStartup ignores timeScale, so pausing does not stretch the window. A
            // down at 10.0 s needs its up before 10.3 s.
            _nextTime = Time.realtimeSinceStartup + IntervalAction;
        }

        /// <summary>
        /// 업 이벤트 발생시 실행되는 콜백 메서드
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!CanTap)
            {
                return;
            }

            // An up at or after the deadline is ignored and leaves CanTap armed.
            if (!(_nextTime > Time.realtimeSinceStartup))
            {
                return;
            }

            // The same TapEventData instance is reused, so a held reference is overwritten by the
            // next tap.
            _tapEventData.UpData = eventData;
            CanTap = false;

            _onTapSubject.OnNext(_tapEventData);
        }
    }
}
