using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlriLin.Tests
{
    /// <summary>
    /// The engine stand-in's state is static: each test starts the player afresh in scene "Main"
    /// (manager root, scenes, prefabs, time and input) and keeps what is logged.
    /// </summary>
    public abstract class EngineTest
    {
        protected readonly List<string> Logs = new List<string>();

        protected EngineTest()
        {
            EngineLoop.Start("Main");
            Application.logMessageReceived += (condition, stackTrace, type) => Logs.Add($"{type}: {condition}");
        }

        /// <summary>A game's prefab: built inactive, then registered with Resources under path.</summary>
        protected static GameObject Prefab(string path, Action<GameObject> build)
        {
            var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            prefab.SetActive(false);
            build(prefab);
            Resources.Register(path, prefab);
            return prefab;
        }
    }
}
