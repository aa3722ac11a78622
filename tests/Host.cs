using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the built host (example/) as a player does: commands on standard input, the screen on standard output.</summary>
static class Host
{
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-host-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Removes every object an earlier in-process test left, so only the test's own objects run.</summary>
    public static void Clear()
    {
        foreach (UnityEngine.GameObject go in System.Linq.Enumerable.ToList(UnityEngine.Engine.AllObjects()))
            if (go && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
    }

    public static string Run(string commands, string dataFolder = null)
    {
        string build = AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("example", "bin"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(build, "Example.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataFolder ?? NewDataFolder();
        start.Environment.Remove("UNITY_DATA_PATH");
        using (Process p = Process.Start(start))
        {
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.StandardInput.Write(commands.Replace("\r", string.Empty) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000)) p.Kill();
            return output;
        }
    }
}
