using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the engine's static state (objects, singletons, PlayerPrefs), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    /// <summary>Before any test runs, PlayerPrefs and saves go to a fresh temporary folder.</summary>
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
    }
}
