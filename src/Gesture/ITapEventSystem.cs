/*
 * Tap detector contract: a settable action interval, a readiness flag, and a stream that yields
 * one TapEventSystem.TapEventData per detected tap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

namespace AlriLin.Gesture
{
    /// <summary>
    /// タップを検出するインターフェース
    /// </summary>
    public interface ITapEventSystem
    {
        /// <summary>
        /// 指定した秒数(実値)処理をおこなわない
        /// </summary>
        float IntervalAction { get; set; }
        
        bool CanTap { get; }
            
        IObservable<TapEventSystem.TapEventData> OnTapAsObservable { get; } 

    }
}
