using System;
using System.IO;
using Runner.Host;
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
    }
}
