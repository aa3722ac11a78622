/*
 * Runs a new game from an empty data folder through the loading screen, the Bohio cinematic and
 * the tutorial, then reads back the save the game wrote. Output is split on "level: ", so each
 * element after index 0 is one look, beginning with the level name. The second test stores
 * language 1 in the preferences file and checks that subtitles follow the video and that Space
 * pauses and resumes it.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>A new game through the loading screen, the Bohio cinematic and the tutorial.</summary>
public class NewGameTests
{
    [Fact]
    public void NewGame_CreatesSave_LoadsBohioThroughCinematicAndTutorial()
    {
        string data = Host.NewDataFolder();
        // Looks are taken after the loading screen (1 s), after the cinematic with the tutorial
        // open (15 s), and after Escape closes the tutorial.
        string[] looks = Host.Run("wait 6\nclick Play\nwait 1\nlook\nwait 14\nlook\nkey Escape\nwait 3\nlook\n", data).Split("level: ");
        Assert.StartsWith("Cargando", looks[1]);
        Assert.Contains("Bar filled 1", looks[1]);
        // The loading tip must contain either "clic" or "Mantén".
        Assert.Matches("text Cargando_UI/Tip: .*(clic|Mantén)", looks[1]);
        Assert.StartsWith("Bohio", looks[2]);
        Assert.Contains("time scale: 0", looks[2]);
        Assert.Contains("menus: Tutorial_Menu", looks[2]);
        Assert.Contains("time scale: 1", looks[3]);
        Assert.Contains("player: shown", looks[3]);
        Assert.Contains("text Game/Canvas/Tasks/Menu/Task1: Rescatar a Lino", looks[3]);

        Salva save = Host.ReadSave(data);
        Assert.Equal("Bohio", save.currentLevel);
        Assert.Equal("CamaraCuarto", save.currentCamara);
        Assert.Equal(0, save.idMissions[0]);
        // Keys are sorted so the check does not depend on the dictionary's order.
        Assert.Equal(new[] { "Campamento", "Menus" }, save.scenesToLoadCinematics.Keys.OrderBy(k => k));
    }

    [Fact]
    public void Cinematic_ShowsSubtitlesInItsLanguage_SpacePausesBoth_EndHandsBack()
    {
        string data = Host.NewDataFolder();
        // Writing "Lang", a tab and 1 to the preferences file before the run makes the subtitles
        // asserted below appear in English.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "Lang\t1\n");
        string[] looks = Host.Run("wait 6\nclick Play\nwait 3\nlook\nwait 1.5\nlook\nkey Space\nwait 5\nlook\nkey Space\nwait 1\nlook\nwait 8\nlook\n", data).Split("level: ");
        Assert.Contains("video: Cinematica_Bohio playing", looks[1]);
        Assert.Contains("Subtitle: Lino wakes up in the hut.", looks[1]);
        // At 4.5 s no subtitle is shown, which falls between the first line and the next.
        Assert.DoesNotContain("Subtitle:", looks[2]);
        Assert.Contains("video: Cinematica_Bohio paused", looks[3]);
        Assert.Contains("video: Cinematica_Bohio playing", looks[4]);
        Assert.Contains("Subtitle: Something strange happened last night... / I have to find out what.", looks[4]);
        // Once the video ends, its line is gone from the look and the tutorial menu is up.
        Assert.DoesNotContain("video:", looks[5]);
        Assert.Contains("menus: Tutorial_Menu", looks[5]);
    }
}
