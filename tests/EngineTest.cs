using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlriLin.Tests
{
    /// <summary>
    /// The engine stand-in's state is static: each test starts the player afresh in scene "Main"
    /// (manager root, scenes, prefabs, time and input).
    /// </summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            EngineLoop.Start("Main");
        }
    }
}
