/*
 * Drives the built game through Host.Looks to check the profile, options, extras, credits and
 * pause menus. Each test starts from a fresh data folder, or from one seeded with PlayerPrefs.txt
 * or save files, and reads the screen each look printed. Several tests run the host twice on the
 * same folder to show that settings and renamed profiles are kept between runs. One test runs the
 * Manager in-process instead, calling Awake and RemoveProfile directly against
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Profiles, options (language, sound, graphics), extras, credits, pause.</summary>
public class MenusTests
{
    /// <summary>From start-up to Bohio's pause menu: past the cinematic, the tutorial and the first task's pen.</summary>
    const string Paused = Host.Playing + "key Escape\n";

    /// <summary>
    /// Makes a new data folder whose PlayerPrefs.txt holds the given lines, each a key and value
    /// split by a tab, so a run starts with those preferences.
    /// </summary>
    static string Prefs(string lines)
    {
        string data = Host.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), lines);
        return data;
    }

    [Fact]
    public void Profiles_RenameIsKeptAndMovesTheSave_EraseDeletesIt()
    {
        // Both profiles start with a save, so the rename can be seen moving Perfil 2.dat to
        // ANA.dat.
        string data = Host.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "Perfil 1.dat"), "save");
        File.WriteAllText(Path.Combine(data, "Perfil 2.dat"), "save");
        // The typed name ana is expected to show as ANA, become the current profile and rename the
        // save file.
        string[] looks = Host.Looks("wait 6\nclick Profiles\nclick Profile2\nclick Rename\ntype Profile2 ana\nlook\nclick Profile1\n", data);
        Assert.Contains("Profile2/Label: ANA", looks[1]);
        Assert.Contains("Current_Profile: ANA", looks[1]);
        Assert.True(File.Exists(Path.Combine(data, "ANA.dat")));
        Assert.False(File.Exists(Path.Combine(data, "Perfil 2.dat")));

        // Appending Lang 1 switches the second run to English, so the erased profile falls back to
        // the English default label Profile 2. Clicking Play afterwards is expected to write
        // Profile 2.dat, while Perfil 1.dat stays.
        File.AppendAllText(Path.Combine(data, "PlayerPrefs.txt"), "Lang\t1\n");
        looks = Host.Looks("wait 6\nclick Profiles\nlook\nclick Profile2\nclick Erase\nlook\nkey Escape\nclick Play\n", data);
        Assert.Contains("Profile2/Label: ANA", looks[1]);
        Assert.Contains("Profile2/Label: Profile 2", looks[2]);
        Assert.False(File.Exists(Path.Combine(data, "ANA.dat")));
        Assert.True(File.Exists(Path.Combine(data, "Perfil 1.dat")));
        Assert.True(File.Exists(Path.Combine(data, "Profile 2.dat")));
    }

    /// <summary>Manager in-process: RemoveProfile deletes the save of the profile it is given, not the current one's.</summary>
    [Fact]
    public void RemoveProfile_DeletesTheNamedSave()
    {
        Manager manager;
        // Building holds back waking so current_level can be set before Awake is called by hand.
        using (Engine.Building()) manager = Manager.SceneManager = new GameObject("Manager").AddComponent<Manager>();
        manager.current_level = "Menus";
        Engine.Call(manager, "Awake");
        foreach (string name in new[] { "Perfil 1", "Perfil 2" }) File.WriteAllText(Path.Combine(Application.persistentDataPath, name + ".dat"), "save");
        // Profile 2 is made current so the test shows that RemoveProfile deletes the named save,
        // Perfil 1, and not the current one's.
        manager.SetProfile("Perfil 2", string.Empty);
        Assert.True(manager.RemoveProfile("Perfil 1"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Perfil 1.dat")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Perfil 2.dat")));
        Object.DestroyImmediate(manager.gameObject);
    }

    [Fact]
    public void ProfileNames_DuplicateRefusedWithDialog_BlankKeepsOld_EscapeBackToMenu()
    {
        // Renaming Profile3 to the name Profile2 already has should be refused with a dialog and a
        // refuse sound. A later rename typed blank and closed with Escape keeps Perfil 3 and
        // leaves the menus.
        string[] looks = Host.Looks("wait 6\nclick Profiles\nclick Profile2\nclick Rename\ntype Profile2 ana\nclick Profile3\nclick Rename\ntype Profile3 ana\nlook\nkey Escape\nlook\n"
            + "click Rename\ntype Profile3\nkey Escape\nlook\n");
        Assert.Contains("menus: Profile_Menu, Profile_Exists", looks[1]);
        Assert.Contains("Profile_Exists/Text: Ese perfil ya existe", looks[1]);
        Assert.Contains("sound: Menu_Refuse", looks[1]);
        Assert.Contains("Profile3/Label: Perfil 3", looks[1]);
        // The trailing newline checks that Profile_Menu is the only menu open once the dialog
        // closes.
        Assert.Contains("menus: Profile_Menu\n", looks[2]);
        Assert.Contains("Current_Profile: Perfil 3", looks[3]);
        Assert.Contains("menus: none", looks[3]);
    }

    [Fact]
    public void Language_EnglishSwitchesMenusTipAndTasks_AndIsKept()
    {
        string data = Host.NewDataFolder();
        // The first run picks English and checks the menus, the loading screen and the first task.
        // A second run on the same folder must still show English.
        string[] looks = Host.Looks("wait 6\nclick Options\nclick English\nwait 0.1\nlook\nkey Escape\nclick Play\nwait 1\nlook\nwait 14\nkey Escape\nwait 1\nlook\n", data);
        Assert.Contains("Options_Menu/Title: Options", looks[1]);
        Assert.Contains("Main_Menu/Play/Text: Play", looks[1]);
        // The loading image is expected to switch to its English variant and the tip to an English
        // line.
        Assert.Contains("images: Cargando_en", looks[2]);
        Assert.Matches("Tip: .*(click|Hold)", looks[2]);
        Assert.Contains("Task1: Rescue Lino", looks[3]);
        Assert.Contains("Main_Menu/Play/Text: Play", Host.Looks("wait 6\nlook\n", data)[1]);
    }

    [Fact]
    public void Sound_SlidersSetMusicAndEffectsVolume_AndAreKept()
    {
        string data = Host.NewDataFolder();
        // Music slider 6 and effects slider 3 are expected to give volumes 0.5 and 0.2. The second
        // run on the same folder must restore both the slider positions and the volume.
        string[] looks = Host.Looks("wait 6\nclick Options\nslide Music_Slider 6\nslide Fx_Slider 3\nwait 0.1\nkey Escape\nlook\n", data);
        Assert.Contains("music: clip 0 Menu_Theme playing volume 0.5", looks[1]);
        Assert.Contains("sound: Menu_Click volume 0.2", looks[1]);
        looks = Host.Looks("wait 6\nclick Options\nlook\n", data);
        Assert.Contains("volume 0.5", looks[1]);
        Assert.Contains("Music_Slider: 6", looks[1]);
        Assert.Contains("Fx_Slider: 3", looks[1]);
    }

    [Fact]
    public void Graphics_ResolutionUpSkips1280x600_QualityAndFullscreenApplied_Kept()
    {
        // CRP 1 starts the resolution at 1024x768, and one step up is expected to reach 1280x720,
        // passing over 1280x600. Quality and fullscreen must reach the screen and survive a second
        // run.
        string data = Prefs("CRP\t1\n");
        string[] looks = Host.Looks("wait 6\nclick Options\nlook\nclick Resolution_Up\nslide Quality_Slider 3\nclick Fullscreen\nwait 0.1\nlook\n", data);
        Assert.Contains("Resolution: 1024x768", looks[1]);
        Assert.Contains("Resolution: 1280x720", looks[2]);
        Assert.Contains("screen: 1280x720 fullscreen, quality 3", looks[2]);
        looks = Host.Looks("wait 6\nclick Options\nlook\n", data);
        Assert.Contains("Resolution: 1280x720", looks[1]);
        Assert.Contains("Quality_Slider: 3", looks[1]);
        Assert.Contains("quality 3", looks[1]);
        // Each quality gets a fresh run that plays into Bohio and double-clicks the room: quality
        // 4 should add VignetteAndChromaticAberration to the CamaraSala view, and quality 1 no
        // effects.
        foreach ((int quality, string effects) in new[] { (4, "VignetteAndChromaticAberration"), (1, "none") })
        {
            looks = Host.Looks("wait 6\nclick Options\nslide Quality_Slider " + quality + "\nkey Escape\n" + Host.Playing + "dblclick Cuarto-Sala/Cuarto\nwait 1\nlook\n");
            Assert.Contains("view: CamaraSala camera at (0.0, 8.0, 52.0) ambient CamaraSala_Ambient, effects " + effects, looks[1]);
        }
    }

    [Fact]
    public void ResolutionList_StopsAtBothEnds()
    {
        // From CRP 5, one step up is expected to reach 1920x1080, and six steps down 800x600,
        // which is also applied to the screen. A run seeded with CRP 9 must show 1024x768 after
        // one step down.
        string[] looks = Host.Looks("wait 6\nclick Options\nclick Resolution_Up\nwait 0.1\nlook\n" + string.Concat(System.Linq.Enumerable.Repeat("click Resolution_Down\n", 6)) + "wait 0.1\nlook\n", Prefs("CRP\t5\n"));
        Assert.Contains("Resolution: 1920x1080", looks[1]);
        Assert.Contains("Resolution: 800x600", looks[2]);
        Assert.Contains("screen: 800x600", looks[2]);
        Assert.Contains("Resolution: 1024x768", Host.Looks("wait 6\nclick Options\nclick Resolution_Down\nwait 0.1\nlook\n", Prefs("CRP\t9\n"))[1]);
    }

    [Fact]
    public void Extras_NextAndBackThroughPages_EscapeOrExitBackToPageOne()
    {
        // Three Next clicks from page one stop on page three and Back returns to page two. Leaving
        // by Escape or by the extras Exit button must reset the extras to page one.
        string[] looks = Host.Looks(Paused + "click Extras\nlook\nclick Next\nclick Next\nclick Next\nlook\nclick Back\nlook\nkey Escape\nclick Extras\nlook\nclick Next\nclick Extras_Menu/Exit\nlook\nclick Extras\nlook\n");
        Assert.Contains("images: Extra_1", looks[1]);
        Assert.Contains("Page1_Text: Extra 1", looks[1]);
        Assert.Contains("Page3_Text: Extra 3", looks[2]);
        Assert.Contains("Page2_Text: Extra 2", looks[3]);
        Assert.Contains("Page1_Text: Extra 1", looks[4]);
        Assert.Contains("menus: Pause_Menu\n", looks[5]);
        Assert.Contains("images: Extra_1", looks[6]);
    }

    [Fact]
    public void Credits_RollHidesScene_BackToOptionsWhenFinishedOrOnEscape()
    {
        // Credits are checked while rolling and after both ways out: waiting twenty seconds for
        // the end, or Escape after one second.
        string[] looks = Host.Looks(Paused + "click Options\nclick Credits\nwait 1\nlook\nwait 20\nlook\nclick Credits\nwait 1\nkey Escape\nwait 1\nlook\n");
        Assert.Contains("music: clip 1 Credits_Theme playing", looks[1]);
        Assert.Contains("cursor: hidden", looks[1]);
        // Hiding the scene while the credits roll means the room's ambient must be absent.
        Assert.DoesNotContain("CamaraCuarto_Ambient", looks[1]);
        Assert.Contains("Credits_Text: Creditos", looks[1]);
        // Either way, the pause and options menus are back, the Bohio ambience plays, and time
        // stays stopped.
        foreach (string back in new[] { looks[2], looks[3] })
        {
            Assert.Contains("menus: Pause_Menu, Options_Menu\n", back);
            Assert.Contains("music: clip 2 Bohio_Ambient playing", back);
            Assert.Contains("time scale: 0", back);
        }
    }

    [Fact]
    public void Pause_EscapeStopsAndResumes_SubMenusBackToPause_ExitQuits()
    {
        // Escape toggles the pause and also closes Options back to Pause. Exit asks for
        // confirmation, Escape cancels it, and Yes quits, so the last look never prints.
        string[] looks = Host.Looks(Paused + "look\nkey Escape\nlook\nkey Escape\nclick Options\nkey Escape\nlook\nclick Exit\nlook\nkey Escape\nlook\nclick Exit\nclick Yes\nlook\n");
        Assert.Contains("time scale: 0", looks[1]);
        Assert.Contains("blur: on", looks[1]);
        Assert.Contains("hud: hidden", looks[1]);
        Assert.Contains("menus: Pause_Menu\n", looks[1]);
        Assert.Contains("time scale: 1", looks[2]);
        Assert.Contains("blur: off", looks[2]);
        Assert.Contains("menus: none", looks[2]);
        Assert.Contains("menus: Pause_Menu\n", looks[3]);
        Assert.Contains("menus: Pause_Confirmation_Dialog\n", looks[4]);
        Assert.Contains("menus: Pause_Menu\n", looks[5]);
        // The text before the first look plus five printed looks makes six parts.
        Assert.Equal(6, looks.Length);
    }

    [Fact]
    public void Escape_InMenus_ClosesOptionsAndCreditsToTheirParents()
    {
        // In the main menu, Escape from the credits returns to Options with the menu theme and
        // blur still on, and a second Escape closes Options and the blur.
        string[] looks = Host.Looks("wait 6\nclick Options\nclick Credits\nwait 1\nkey Escape\nlook\nkey Escape\nlook\n");
        Assert.Contains("menus: Options_Menu\n", looks[1]);
        Assert.Contains("music: clip 0 Menu_Theme", looks[1]);
        Assert.Contains("blur: on", looks[1]);
        Assert.Contains("menus: none", looks[2]);
        Assert.Contains("blur: off", looks[2]);
    }
}
