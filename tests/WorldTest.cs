/*
 * Gives each test its own temporary GAME_DATA folder and a reset engine, then resets again and
 * deletes the folder on disposal; parallel runs are off because the environment variable is shared
 * by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test gets a fresh world and a fresh GAME_DATA folder.</summary>
    public abstract class WorldTest : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected WorldTest()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", dataDir);
            Engine.Reset();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            // DirectoryNotFoundException derives from IOException, so a folder that was never
            // created is also ignored.
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
