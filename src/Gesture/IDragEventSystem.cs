/*
 * Drag detector with enable flags for each axis; each drag emits the pointer data, the dragged
 * GameObject and a Vector3.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    public interface IDragEventSystem
    {
        bool XAxisEnable { get; set; }
        bool YAxisEnable { get; set; }
        bool ZAxisEnable { get; set; }

        IObservable<Tuple<PointerEventData, GameObject, Vector3>> OnDragAsObservable{ get;}
    }
}
