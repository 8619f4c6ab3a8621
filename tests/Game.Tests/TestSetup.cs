using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty scene and its own data folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", null);
            Engine.Reset();
        }

        /// <summary>Runs the frame loop for the given game time.</summary>
        protected static void Run(float seconds) { Engine.Run(seconds); }

        public virtual void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", null);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
