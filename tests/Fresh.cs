using System;
using System.IO;
using System.Linq;
using Runner.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Runner.Tests
{
    /// <summary>A fresh data folder and a clean engine with the start's scenes.</summary>
    public static class Fresh
    {
        public static string Folder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static GameHost Host(string scene = "Start", string data = null, bool online = false)
        {
            return new GameHost(data ?? Folder(), scene, online);
        }

        /// <summary>The component of the active scene object of that name.</summary>
        public static T Find<T>(string name) where T : Component
        {
            return Engine.SceneObjects().Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).First(c => c != null);
        }

        public static bool Shown(string name)
        {
            return Engine.SceneObjects().Any(o => o.name == name && o.activeInHierarchy);
        }
    }
}
