// Stand-in for the Unity engine (not the engine). EngineLoop is the stand-in's own frame loop, not part of
// the engine's API: the example and the tests start the player with it and run frames between steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> AllGameObjects = new List<GameObject>();
        static readonly List<Component> AllComponents = new List<Component>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Tuple<Object, float>> PendingDestroys = new List<Tuple<Object, float>>();
        static readonly List<Action> FrameStartActions = new List<Action>();

        /// <summary>
        /// Starts the player afresh in a first scene of that name: every object, scene, prefab, time,
        /// input and screen setting of an earlier run is dropped.
        /// </summary>
        public static void Start(string firstSceneName)
        {
            foreach (var gameObject in AllGameObjects)
            {
                gameObject.IsDestroyed = true;
            }

            foreach (var component in AllComponents)
            {
                component.IsDestroyed = true;
            }

            AllGameObjects.Clear();
            AllComponents.Clear();
            Coroutines.Clear();
            PendingDestroys.Clear();
            FrameStartActions.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1080, 1920, true);
            Application.Reset();
            SceneManager.Reset(firstSceneName);
        }

        /// <summary>
        /// Runs one frame: pending scene loads, due Starts, Update, coroutines (UniRx's frame work runs in
        /// its dispatcher's Update and coroutines), then the destruction of what was destroyed. A coroutine
        /// started during this frame takes its next step in the next one.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            var dueCoroutines = Coroutines.ToList();
            var actions = FrameStartActions.ToList();
            FrameStartActions.Clear();
            actions.ForEach(action => action());

            foreach (var behaviour in Behaviours().Where(b => !b.Started))
            {
                behaviour.Started = true;
                behaviour.SendMessage("Start");
            }

            foreach (var behaviour in Behaviours().Where(b => b.Started))
            {
                if (behaviour.IsActive)
                {
                    // Only Update is sent each frame: unlike Unity, this loop never sends
                    // LateUpdate or FixedUpdate.
                    behaviour.SendMessage("Update");
                }
            }

            foreach (var coroutine in dueCoroutines)
            {
                coroutine.Step();
            }

            Coroutines.RemoveAll(coroutine => coroutine.IsDone);
            DestroyDue();
            Input.EndFrame();
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (var i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            AllComponents.OfType<MonoBehaviour>().Where(b => b.IsActive && b.Awakened).ToList();

        internal static IEnumerable<GameObject> GameObjects => AllGameObjects.Where(go => !go.IsDestroyed && !go.IsAsset);

        internal static IEnumerable<Component> Components => AllComponents.Where(c => !c.IsDestroyed && !c.gameObject.IsAsset);

        internal static void Register(GameObject gameObject) => AllGameObjects.Add(gameObject);

        internal static void Register(Component component) => AllComponents.Add(component);

        internal static void AtNextFrame(Action action) => FrameStartActions.Add(action);

        internal static void ScheduleDestroy(Object obj, float delay) => PendingDestroys.Add(Tuple.Create(obj, Time.time + delay));

        internal static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour owner)
        {
            var coroutine = new Coroutine(routine, owner);
            coroutine.Step();
            if (!coroutine.IsDone)
            {
                Coroutines.Add(coroutine);
            }

            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine) => coroutine?.Stop();

        static void DestroyDue()
        {
            while (true)
            {
                var due = PendingDestroys.FirstOrDefault(pending => pending.Item2 <= Time.time);
                if (due == null)
                {
                    return;
                }

                PendingDestroys.Remove(due);
                DestroyNow(due.Item1);
            }
        }

        /// <summary>OnDestroy runs for each awakened component, children with their parent.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }

            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }

            if (obj is Component component)
            {
                if (component.Awakened)
                {
                    // Only OnDestroy is sent: unlike Unity, no OnDisable comes before it, and the
                    // loop sends no OnEnable or OnDisable at any other time either.
                    component.SendMessage("OnDestroy");
                }

                component.IsDestroyed = true;
                component.gameObject.ComponentList.Remove(component);
                AllComponents.Remove(component);
                return;
            }

            var hierarchy = ((GameObject) obj).GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            foreach (var gameObject in hierarchy)
            {
                foreach (var part in gameObject.ComponentList.Where(c => c.Awakened).ToList())
                {
                    part.SendMessage("OnDestroy");
                }
            }

            ((GameObject) obj).transform.Detach();
            foreach (var gameObject in hierarchy)
            {
                gameObject.IsDestroyed = true;
                AllGameObjects.Remove(gameObject);
                foreach (var part in gameObject.ComponentList)
                {
                    part.IsDestroyed = true;
                    AllComponents.Remove(part);
                }
            }
        }
    }
}
