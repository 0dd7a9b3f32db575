// Stand-in for the Unity engine (not the engine): scenes, their loading and unloading, and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        public string Name;
        public bool IsLoaded = true;
    }

    public struct Scene
    {
        readonly SceneData _data;

        internal Scene(SceneData data)
        {
            _data = data;
        }

        public string name => _data?.Name;

        public bool isLoaded => _data != null && _data.IsLoaded;

        public override bool Equals(object other) => other is Scene scene && scene._data == _data;

        public override int GetHashCode() => _data?.GetHashCode() ?? 0;

        public static bool operator ==(Scene x, Scene y) => x.Equals(y);

        public static bool operator !=(Scene x, Scene y) => !x.Equals(y);
    }

    public static class SceneManager
    {
        static readonly List<SceneData> Loaded = new List<SceneData>();
        static SceneData _active;

        internal static readonly SceneData DontDestroyOnLoadScene = new SceneData { Name = "DontDestroyOnLoad" };

        public static event UnityAction<Scene> sceneUnloaded;

        internal static SceneData ActiveSceneData => _active;

        internal static void Reset(string firstSceneName)
        {
            sceneUnloaded = null;
            Loaded.Clear();
            _active = new SceneData { Name = firstSceneName };
            Loaded.Add(_active);
        }

        public static Scene GetActiveScene() => new Scene(_active);

        public static Scene GetSceneByName(string name) => new Scene(Loaded.FirstOrDefault(scene => scene.Name == name));

        /// <summary>
        /// Single unloads every loaded scene (destroying its objects) and raises sceneUnloaded while the
        /// unloaded scene is still the active one, then makes the new scene active; Additive adds it.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var scene = new SceneData { Name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var unloaded in Loaded.ToList())
                {
                    foreach (var root in EngineLoop.GameObjects.Where(go => go.transform.parent == null && go.SceneData == unloaded).ToList())
                    {
                        EngineLoop.DestroyNow(root);
                    }

                    unloaded.IsLoaded = false;
                    Loaded.Remove(unloaded);
                    sceneUnloaded?.Invoke(new Scene(unloaded));
                }

                _active = scene;
            }

            Loaded.Add(scene);
        }

        /// <summary>Loads on the next frame; the operation completes then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            EngineLoop.AtNextFrame(() =>
            {
                LoadScene(sceneName, mode);
                operation.Complete();
            });
            return operation;
        }
    }
}
