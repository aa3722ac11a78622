/*
 * Builds a cinematics object in-process and points UNITY_DATA_PATH at a folder that holds the
 * subtitle file. Play then starts the Bohio cinematic, advances frames until the audio passes each
 * requested time, and reads the subtitle text at that point. The tests cover cue timing, cues of
 * more than one line, and a missing or broken SRT file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The subtitle rules the cinematics rest on: CinematicsControl's SRT reading and timing, in-process.</summary>
public class SubtitleTests
{
    /// <summary>Plays the Bohio movie with the given subtitle file (none when null) and reads the subtitle at each audio time.</summary>
    static string[] Play(string srt, params float[] times)
    {
        string assets = Host.NewDataFolder(), folder = Path.Combine(assets, "Resources", "Customs", "animatica");
        Directory.CreateDirectory(folder);
        if (srt != null) File.WriteAllText(Path.Combine(folder, "Movie.spanish.srt"), srt);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", assets);
        // Play runs several times in one process and the controller keeps a static instance, so
        // shared state is reset before each build.
        Host.Clear();
        CinematicsControl.instance = null;
        GameObject root;
        CinematicsControl control;
        using (Engine.Building())
        {
            root = new GameObject("Cinematics", typeof(AudioSource));
            control = root.AddComponent<CinematicsControl>();
            new GameObject("Video", typeof(RawImage)).transform.SetParent(root.transform);
            GameObject layout = new GameObject("Subtitles", typeof(VerticalLayoutGroup));
            layout.transform.SetParent(root.transform);
            control.texUISubtitle = new GameObject("Text", typeof(Text)).GetComponent<Text>();
            control.texUISubtitle.transform.SetParent(layout.transform);
            control.scenesToLoadCinematics = new System.Collections.Generic.List<string> { "Bohio" };
            control.cinematicsScenes = new System.Collections.Generic.List<MovieTexture> { new MovieTexture("Movie", 30, new AudioClip("Audio", 30)) };
        }
        Engine.Activate(root);
        Engine.Frame();
        control.StartCinematic("Bohio");
        AudioSource audio = root.GetComponent<AudioSource>();
        // Allows at most 60 frames for the audio to start before the assert fails.
        for (int i = 0; i < 60 && !audio.isPlaying; i++) Engine.Frame();
        Assert.True(audio.isPlaying);
        // Each lambda advances frames from where the previous one stopped, so the times must be
        // given in ascending order.
        return times.Select(t => { while (audio.time < t) Engine.Frame(); return control.texUISubtitle.text; }).ToArray();
    }

    [Fact]
    public void Cues_ShowAtTheirMilliseconds_JoinLines_AndClear()
    {
        string srt = "1\n00:00:01,500 --> 00:00:02,250\nHola\n\n2\n00:00:03,000 --> 00:00:04,000\nDos\nlineas\n";
        // Trace: 1.4 s is before the first cue at 1.5 s, so it is empty. 1.6 s falls inside
        // 1.5–2.25 s. 2.5 s lies between the cues. 3.1 s shows the two lines joined by a newline.
        // 4.2 s is past the 4.0 s end.
        Assert.Equal(new[] { "", "Hola", "", "Dos\nlineas", "" }, Play(srt, 1.4f, 1.6f, 2.5f, 3.1f, 4.2f));
    }

    [Fact]
    public void MissingOrMalformedFile_PlaysWithoutSubtitles()
    {
        Assert.Equal(new[] { "", "" }, Play(null, 1.6f, 3.1f));
        // The second cue has no timing line, and the whole file gives no subtitles: even 1.6 s,
        // inside the valid first cue, reads empty.
        Assert.Equal(new[] { "", "" }, Play("1\n00:00:01,500 --> 00:00:02,250\nHola\n\n2\nno timing here\nDos\n", 1.6f, 3.1f));
    }
}
