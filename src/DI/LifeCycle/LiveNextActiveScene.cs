/*
 * Lets its GameObject survive one unload that matches the active scene, then destroys it on the
 * next scene unload.
 */
using System;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlriLin.DI.LifeCycle
{
    [DisallowMultipleComponent]
    public class LiveNextActiveScene : MonoBehaviour, IDisposable
    {
        bool _isNextScene;

        void Start()
        {
            // 현재 씬 다음의 씬이 삭제될 때 삭제
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;

            this.AddTo(this);
        }

        void SceneManagerOnSceneUnloaded(Scene scene)
        {
            // The first unload that matches the active scene only sets the flag. Any later unload,
            // of any scene, hands the object to DestroyWithInactive.
            if (_isNextScene == true)
            {
                this.DestroyWithInactive(gameObject);
            }
            else if (SceneManager.GetActiveScene().Equals(scene))
            {
                _isNextScene = true;
            }
        }

        public void Dispose()
        {
            // Only unsubscribes. Unlike LiveActiveScene, this component itself stays on the
            // object.
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
        }
    }
}
