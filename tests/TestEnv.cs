using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the SDK keep static state (Resources roots, ConfigMgr), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrivaRix.Tests
{
    /// <summary>Points the engine stand-in at the game's Resources and a fresh data folder.</summary>
    public static class TestEnv
    {
        public static readonly string RepoRoot = FindRoot();

        static readonly string TempRoot = Directory.CreateTempSubdirectory("brivarix-tests-").FullName;

        static TestEnv()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(TempRoot, true);
        }

        public static string GameResources => Path.Combine(RepoRoot, "BrivaRix", "Resources");

        /// <summary>Searches extraRoots first, then the game's Resources; returns the new data folder.</summary>
        public static string Use(params string[] extraRoots)
        {
            Resources.Roots.Clear();
            Resources.Roots.AddRange(extraRoots);
            Resources.Roots.Add(GameResources);
            Application.persistentDataPath = NewFolder();
            return Application.persistentDataPath;
        }

        /// <summary>A new empty folder, deleted when the test run ends.</summary>
        public static string NewFolder() => Directory.CreateDirectory(Path.Combine(TempRoot, Guid.NewGuid().ToString("N"))).FullName;

        static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "BrivaRix.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
