/*
 * Collects GameObjects under one serialized parent and destroys all of that parent's current
 * children on demand.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    /// <summary>
    ///     GameObjectを遅延破壊するためのクラス
    /// </summary>
    public class AutomaticDeleteManager : MonoBehaviour
    {
        [SerializeField] private GameObject _automaticDelectionGameObject;

        /// <summary>
        ///     現在配下に入ってるものを破棄対象にする
        /// </summary>
        public void DoDeleteAutomaticObjects()
        {
            foreach (Transform child in _automaticDelectionGameObject.transform)
            {
                // Each child is destroyed after 0.01 seconds; objects registered after this call
                // stay until the next call.
                Destroy(child.gameObject, 0.01f);
            }
        }

        /// <summary>
        ///     targetGameObjectを破棄対象にする
        /// </summary>
        /// <param name="targetGameObject"></param>
        public void RegisterToAutomaticDeletion(GameObject targetGameObject)
        {
            // The one-argument SetParent keeps the object's world position while moving it under
            // the deletion parent.
            targetGameObject.transform.SetParent(_automaticDelectionGameObject.transform);
        }
    }
}
