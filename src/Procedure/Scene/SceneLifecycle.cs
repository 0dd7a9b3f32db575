using System;
using UniRx;
using UnityEngine;

namespace AlriLin.Procedure.Scene
{
    /// <summary>
    /// A scene object that MoveNavigate waits for before it moves to another scene.
    /// </summary>
    public abstract class SceneLifecycle : MonoBehaviour
    {
        public abstract IObservable<Unit> BeforeSceneTransitionAsObservable();
    }
}
