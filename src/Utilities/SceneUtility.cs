/*
 * Loads a scene by name additively, unless a scene of that name is already loaded; returns false
 * when it skips the load.
 */
using UnityEngine.SceneManagement;

namespace AlriLin.Utilities
{
    public static class SceneUtility
    {
        public static bool SingularLoadScene(string name)
        {
            var scene = SceneManager.GetSceneByName(name);
            if (scene.isLoaded)
            {
                return false;
            }

            SceneManager.LoadScene(name, LoadSceneMode.Additive);
            return true;
        }
    }
}
