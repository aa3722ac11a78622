/*
 * Drives the game through Host scripts of input commands and checks saving from the outside, in
 * the look snapshots and in the save read back with Host.ReadSave. Each test runs the host more
 * than once on one data folder, so what one run writes is what the next Continue run loads.
 * Host.WriteSave builds a save for a given level and camera, and its callback changes the save
 * before the run. The asserts treat looks[1] as the screen at the first look of the script.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Saving in play, and continuing a saved game across runs of the host on one data folder.</summary>
public class SavingTests
{
    /// <summary>
    /// Used after pressing a character: points at the Hablar option, releases, then leaves 4 s
    /// before the next command.
    /// </summary>
    const string Talk = "wait 0.6\npoint Hablar\nrelease\nwait 4\n";
    /// <summary>
    /// Takes the Sapo object through Coger and waits 5 s; in the first test, the look right after
    /// this fragment is expected to show the save notice.
    /// </summary>
    const string Toad = "press Sapo\nwait 0.6\npoint Coger\nrelease\nwait 5\n";

    /// <summary>
    /// Timing: the notice is expected at the look right after the toad (looks[1]) and at the look 7
    /// s later (looks[2]), and gone at the look 8 s after the toad (looks[3]). The last look
    /// (looks[4]) is in Monte after two more door double clicks.
    /// </summary>
    [Fact]
    public void Saving_MilestoneWritesWithNoticeInItsLanguageFor8s_LevelChangeKeepsScenesInMemory_QuitDropsThem()
    {
        string data = Host.NewDataFolder();
        // Written before the run; with Lang set to 1, the asserts expect only the English notice
        // and no Spanish one.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "Lang\t1\n");
        string[] looks = Host.Looks(Host.Playing + "dblclick Monte-Bohio/Puerta\nwait 3\ndblclick Monte-Bohio/Puerta\nwait 3\n" + Toad + "look\nwait 7\nlook\nwait 1\nlook\n"
            + "dblclick Cuarto-Sala/Cuarto\nwait 3\ndblclick Monte-Bohio/Puerta\nwait 3\nlook\nquit\n", data);
        Assert.Contains("text Game/Canvas/NotificationSave/Save_en/Text: Game saved", looks[1]);
        Assert.DoesNotContain("Save_es", looks[1]);
        Assert.Contains("Save_en/Text: Game saved", looks[2]);
        Assert.DoesNotContain("Save_en", looks[3]);
        Assert.StartsWith("Monte", looks[4]);

        // currentLevel is Bohio although the last look was in Monte, so the file holds the state
        // from the milestone save, not from quit. The Monte entry comes from the earlier visit,
        // which was kept in memory across the level change.
        Salva save = Host.ReadSave(data);
        Assert.Equal("Bohio", save.currentLevel);
        Assert.Equal(new[] { "Bohio", "Monte" }, save.scenes.Keys.OrderBy(k => k));
        Assert.Equal("CamaraRio", save.scenes["Monte"].camaraActiva);
        DatosSalva bohio = save.scenes["Bohio"];
        Assert.Equal("CamaraCuarto", bohio.camaraActiva);
        Assert.Equal(22, bohio.posCharacter[2], 0);
        // -1 for both toad objects, which were taken; 0 for Trapo, which this run never touched.
        Assert.Equal((-1, -1, 0), (bohio.objsScene["Sapo"], bohio.objsScene["Toad"], bohio.objsScene["Trapo"]));
        Assert.Equal(new[] { true, true }, bohio.bloks["Cuarto-Patio1"]);
        Assert.Equal(new[] { "sapo", "" }, save.itemsInventory.Take(2));
        Assert.Equal(0, save.idMissionsCompleted[0]);

        // Starts from a fresh save with llave in the first slot. Switching the options to English
        // during play must change the language of the next notice.
        looks = Host.Looks(Host.Continue + "key Mouse1\nwait 1\nclick Slot1\nclick Baúl\nwait 1\nkey Escape\nclick Options\nclick English\nkey Escape\nkey Escape\n" + Toad + "look\n",
            Host.WriteSave("Bohio", "CamaraCuarto", s => s.itemsInventory[0] = "llave"));
        Assert.Contains("Save_en/Text: Game saved", looks[1]);
        Assert.DoesNotContain("Save_es", looks[1]);
    }

    /// <summary>
    /// The first run only starts and quits, so the first Continue finds no scene data for Bohio and
    /// must fall back to the default place (0, 0, 20) and CamaraCuarto. That run then takes Trapo,
    /// talks twice, passes a door and takes the toad, and the third run checks that all of it is
    /// restored.
    /// </summary>
    [Fact]
    public void Continue_LevelWithoutSceneData_ThenWithIt_RestoresMissionsInventoryObjectsDoorsTalkViewAndPlace()
    {
        string data = Host.NewDataFolder();
        Host.Run(Host.Playing + "quit\n", data);
        string[] looks = Host.Looks(Host.Continue + "look\npress Trapo\nwait 0.6\npoint Coger\nrelease\nwait 9\npress Katy\n" + Talk + "click Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 1\n"
            + "click Pregunta2\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 2\npress Katy\n" + Talk + "click Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 5\ndblclick Cuarto-Sala/Cuarto\nwait 3\n" + Toad + "wait 4\nquit\n", data);
        Assert.StartsWith("Bohio", looks[1]);
        Assert.Contains("player: shown at (0.0, 0.0, 20.0)", looks[1]);
        Assert.Contains("view: CamaraCuarto", looks[1]);
        Assert.Contains("Task1: Rescatar a Lino\n", looks[1]);

        // Expected after loading: position (3, 0, 22.1), the CamaraSala view, slots trapo and
        // sapo, a single task, and both taken objects at estado -1 and hidden. Talking then gives
        // the line for the mission already offered, and the two door double clicks end in
        // CamaraPatio.
        looks = Host.Looks(Host.Continue + "look\npress Katy\nwait 0.6\npoint Hablar\nrelease\nwait 8\nlook\ndblclick Cuarto-Sala/Sala\nwait 3\ndblclick Cuarto-Patio/Cuarto\nwait 3\nlook\n", data);
        Assert.StartsWith("Bohio", looks[1]);
        Assert.Contains("player: shown at (3.0, 0.0, 22.1)", looks[1]);
        Assert.Contains("view: CamaraSala", looks[1]);
        Assert.Contains("slots trapo, sapo, -, -, -", looks[1]);
        Assert.Contains("text Game/Canvas/Tasks/Menu/Task1: Entregar la llave\n", looks[1]);
        Assert.DoesNotContain("Task2", looks[1]);
        Assert.Contains("object Scene/Trapo: estado -1 hidden", looks[1]);
        Assert.Contains("object Scene/Sapo: estado -1 hidden", looks[1]);
        Assert.Contains("Globe_Right/Text: Primero lleva la llave a Albinson.", looks[2]);
        Assert.Contains("view: CamaraPatio", looks[3]);
    }
}
