/*
 * Destroys its GameObject when the unloaded scene equals the active scene. Dispose detaches the
 * static sceneUnloaded handler and removes this component. AddTo runs Dispose when the GameObject
 * is destroyed.
 */
using System;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlriLin.DI.LifeCycle
{
    [DisallowMultipleComponent]
    public class LiveActiveScene : MonoBehaviour, IDisposable
    {
        void Start()
        {
            // 씬이 삭제될 때 현재 씬일 경우 삭제
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;

            this.AddTo(this);
        }

        void SceneManagerOnSceneUnloaded(Scene scene)
        {
            // Unloads of other scenes are ignored.
            if (SceneManager.GetActiveScene().Equals(scene))
            {
                this.DestroyWithInactive(gameObject);
            }
        }

        public void Dispose()
        {
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
            Destroy(this);
        }
    }
}
