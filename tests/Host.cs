using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>Runs the built host (example/) as a player does: commands on standard input, the screen on standard output.</summary>
static class Host
{
    /// <summary>From the start to playing in Bohio: the intro, Play on a new game, the cinematic, the tutorial closed.</summary>
    public const string Playing = "wait 6\nclick Play\nwait 15\nkey Escape\nwait 3\n";

    /// <summary>From the start to the saved game of the current profile, continued.</summary>
    public const string Continue = "wait 6\nclick Play\nwait 3\n";

    /// <summary>What each `look` printed, after the text before the first one.</summary>
    public static string[] Looks(string commands, string dataFolder = null) { return Run(commands, dataFolder).Split("level: "); }

    /// <summary>A new data folder holding a save of "Perfil 1" in the given level and view, filled by the test.</summary>
    public static string WriteSave(string level, string camera, Action<Salva> fill)
    {
        string data = NewDataFolder();
        Salva save = new Salva { currentLevel = level, currentCamara = camera };
        fill(save);
#pragma warning disable SYSLIB0011
        using (FileStream f = File.Create(Path.Combine(data, "Perfil 1.dat"))) new BinaryFormatter().Serialize(f, save);
#pragma warning restore SYSLIB0011
        return data;
    }

    public static Salva ReadSave(string dataFolder, string profile = "Perfil 1")
    {
#pragma warning disable SYSLIB0011
        using (FileStream f = File.OpenRead(Path.Combine(dataFolder, profile + ".dat"))) return (Salva)new BinaryFormatter().Deserialize(f);
#pragma warning restore SYSLIB0011
    }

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
