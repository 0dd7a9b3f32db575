/*
 * Stroke gesture settings (length, required count, restart), a drag readiness flag and a Subject
 * that publishes pointer data.
 */
using UnityEngine.EventSystems;
using UniRx;

namespace AlriLin.Gesture
{
    public interface IStrokeEventSystem
    {
        float StrokeLength { get; set; }
        int MaxStrokeCount { get; set; }
        bool CompleteAndRestart { get; set; }
        bool CanDrag { get; }
        Subject<PointerEventData> StrokeEvent { get; }
    }
}
