/*
 * Drives conversations, missions and milestones through host scripts and checks them in the look
 * snapshots and the saved files. The later tests call LoadDataXML, MissionScript and Manager
 * directly, setting fields and invoking private members by reflection. Those tests reset the
 * static singletons before and after they run, because a leftover instance would carry into the
 * next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Conversations, missions and milestones through the host; then the rules they rest on.</summary>
public class TalksTests
{
    const string Talk = "wait 0.6\npoint Hablar\nrelease\nwait 4\n";
    /// <summary>
    /// Points at Coger with no wait after it, so each use adds its own wait.
    /// </summary>
    const string Take = "wait 0.6\npoint Coger\nrelease\n";

    /// <summary>
    /// First talk: looks[1] shows the question menu. After Pregunta3 is chosen, the player faces
    /// the speaker and the questions hide (looks[2]). Each Mouse0 shows the next answer line
    /// (looks[3], looks[4]), and then a menu with a new Pregunta3 appears (looks[5]). Pregunta2
    /// leaves the talk and brings back the HUD with Hint. The second talk opens at the later node,
    /// and choosing it adds Task2. After going out and back through the door, the third talk
    /// continues from that node (looks[10]).
    /// </summary>
    [Fact]
    public void Conversation_QuestionThenAnswersInTurn_ExitGivesPlayBack_NodeKeptAcrossLevels_TaskOfferAddsMission_NoRoomForABalloonMovesOn()
    {
        string[] looks = Host.Looks(Host.Playing + "press Katy\n" + Talk + "look\nclick Pregunta3\nwait 1\nlook\nkey Mouse0\nwait 1\nlook\nkey Mouse0\nwait 1\nlook\nkey Mouse0\nwait 1\nlook\n"
            + "click Pregunta2\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 2\nlook\npress Katy\n" + Talk + "look\nclick Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 0.5\nlook\nwait 3\nlook\nkey S\n"
            + "dblclick Monte-Bohio/Puerta\nwait 3\ndblclick Monte-Bohio/Puerta\nwait 3\npress Katy\n" + Talk + "look\n");
        Assert.Contains("hud: Inventory, Tasks, Quick\n", looks[1]);
        Assert.Contains("Pregunta2: Adiós.\ntext Menu_Conversacion(Clone)/Preguntas/Pregunta3: ¿Qué te pasó, Katy?", looks[1]);
        Assert.Contains("player: shown at (-3.5, 0.0, 13.1) facing (-0.8, 0.0, -0.6) StartConversation", looks[2]);
        Assert.Contains("Globe_Right/Text: ¿Qué te pasó, Katy?", looks[2]);
        Assert.DoesNotContain("Pregunta", looks[2]);
        Assert.Contains("Globe_Right/Text: Me corté con una piedra del río.", looks[3]);
        Assert.Contains("Globe_Right/Text: Y Albinson no quiere hacerme la llave.", looks[4]);
        Assert.Contains("Pregunta3: ¿Te ayudo con la llave?", looks[5]);
        Assert.Contains("hud: Inventory, Tasks, Quick, Hint", looks[6]);
        Assert.DoesNotContain("Pregunta", looks[6]);
        Assert.Contains("Pregunta3: ¿Te ayudo con la llave?", looks[7]);
        Assert.Contains("tasks: Showed, Task2 Pen Write Strike Idle", looks[8]);
        Assert.Contains("Task1: Rescatar a Lino\ntext Game/Canvas/Tasks/Menu/Task2: Entregar la llave", looks[9]);
        Assert.Contains("hud: Inventory, Tasks, Quick, Hint", looks[9]);
        Assert.Contains("Globe_Right/Text: Primero lleva la llave a Albinson.", looks[10]);
        Assert.Contains("Task2: Entregar la llave", looks[10]);

        // At 800x600 Katy's answers have no room on screen: they are skipped and her next menu opens.
        looks = Host.Looks("wait 6\nclick Options\nclick Resolution_Down\nclick Resolution_Down\nkey Escape\n" + Host.Playing + "press Katy\n" + Talk + "click Pregunta3\nwait 1\nkey Mouse0\nwait 2\nlook\n");
        // At 800x600, one Mouse0 and 2 s are already enough to reach the next menu's Pregunta3,
        // where the first script needed three answer steps.
        Assert.Contains("Pregunta3: ¿Te ayudo con la llave?", looks[1]);
    }

    /// <summary>
    /// The save starts with missions 0 and 12 and two cinematic scenes queued. Holding Tab shows
    /// the panel and letting go makes it idle. Taking the toad strikes Task1, shows the save
    /// notice, and once the rows close up Task1 holds the former Task2 text. The door to the patio
    /// then opens. Taking the Liana in Monte moves play to Campamento, adds a new Task2, and adds
    /// the Forest label to the map.
    /// </summary>
    [Fact]
    public void Missions_TabShowsPanel_PenWritesAndStrikes_RowsCloseUp_MilestonesOpenDoorsMoveReleaseAndEndTheGame()
    {
        string data = Host.WriteSave("Bohio", "CamaraCuarto", s => { s.AddIdMissions(new List<int> { 0, 12 }); s.AddScenesToLoadCinematics("Campamento"); s.AddScenesToLoadCinematics("Menus"); });
        string[] looks = Host.Looks(Host.Continue + "hold Tab\nwait 0.5\nlook\nfree Tab\nwait 0.5\nlook\npress Sapo\n" + Take + "wait 2.5\nlook\nwait 2\nlook\nwait 6\ndblclick Cuarto-Patio/Cuarto\nwait 1\nlook\n"
            + "dblclick Cuarto-Patio/Patio\nwait 1\ndblclick Monte-Bohio/Puerta\nwait 3\npress Liana\n" + Take + "wait 18\nlook\nwait 3\nkey M\nwait 0.5\nlook\n", data);
        Assert.Contains("tasks: Showed\n", looks[1]);
        Assert.Contains("tasks: Idle\n", looks[2]);
        Assert.Contains("tasks: Showed, Task1 Pen Pen Strike Idle\n", looks[3]);
        Assert.Contains("Task1: Rescatar a Lino\ntext Game/Canvas/Tasks/Menu/Task2: Entregar la llave", looks[3]);
        Assert.Contains("Globe_Right/Text: ¡Este sapo es Lino!\ntext Game/Canvas/NotificationSave/Save_es/Text: Partida guardada", looks[3]);
        Assert.Contains("tasks: Idle\n", looks[4]);
        Assert.Contains("Task1: Entregar la llave\n", looks[4]);
        Assert.DoesNotContain("Task2", looks[4]);
        Assert.Contains("view: CamaraPatio", looks[5]);
        Assert.StartsWith("Campamento", looks[6]);
        Assert.Contains("player: shown at (7.0, 0.0, 20.0)", looks[6]);
        Assert.Contains("tasks: Showed, Task2 Pen Write Strike Idle\n", looks[6]);
        Assert.Contains("Task2: Héroe", looks[6]);
        Assert.Contains("Forest_Label: Monte", looks[7]);
        // The file records milestones 1 and 2, mission 0 completed, the forest map location, and
        // the Cuarto-Patio1 door as true, true.
        Salva save = Host.ReadSave(data);
        Assert.Equal(new[] { 1, 2 }, save.idHitosCompled.Take(2));
        Assert.Equal(0, save.idMissionsCompleted[0]);
        Assert.Contains("Forest_Container", save.nameLocationActiveMap);
        Assert.Equal(new[] { true, true }, save.scenes["Bohio"].bloks["Cuarto-Patio1"]);

        // In Campamento with six provisions held, missions 0 and 1 completed, and two doors stored
        // as false, true. The asserts at the end of the next run expect the cook's task to have
        // set both doors to true, true.
        data = Host.WriteSave("Campamento", "CamaraEntrada", s =>
        {
            s.AddIdMissions(new List<int> { 12 });
            s.AddIdMissionCompleted(new List<int> { 0, 1 });
            new[] { "Cubo con Peces", "saco boniato", "saco maiz", "cafe molido", "paquete azucar", "paquete arroz" }.CopyTo(s.itemsInventory, 0);
            s.AddScenesToLoadCinematics("Menus");
            foreach (string[] door in new[] { new[] { "Monte", "Monte-Bohio1" }, new[] { "Bohio", "Pueblo-Bohio1" } })
            {
                s.AddElemento(door[0], new DatosSalva());
                s.scenes[door[0]].addNewBlock(door[1], new[] { false, true });
            }
        });
        // looks[1] and looks[2], one second apart, show Task2 written before Task3 is added.
        // looks[3] shows Task7 and a save notice after the two Mouse0 presses. The map opened with
        // M then shows the Town and Hut labels.
        looks = Host.Looks(Host.Continue + "press Cocinero\n" + Talk + "click Pregunta3\nwait 1\nlook\nwait 1\nlook\nkey Mouse0\nwait 1\nkey Mouse0\nwait 4\nlook\nkey M\nwait 0.5\nlook\nkey Escape\nwait 0.5\n", data);
        Assert.Contains("tasks: Showed, Task2 Pen Write Strike Idle\n", looks[1]);
        Assert.DoesNotContain("Task3", looks[1]);
        Assert.Contains("tasks: Showed, Task3 Pen Write Strike Idle\n", looks[2]);
        Assert.Contains("Task2: Convencer a Albinson de que ayude a Katy a hacer la llave\ntext Game/Canvas/Tasks/Menu/Task3: Hacer una venda para Katy\n", looks[2]);
        Assert.Contains("Task7: Buscar el gallo\n", looks[3]);
        Assert.Contains("Save_es/Text: Partida guardada", looks[3]);
        Assert.Contains("Town_Label: Pueblo", looks[4]);
        Assert.Contains("Hut_Label: Bohio", looks[4]);
        save = Host.ReadSave(data);
        Assert.Equal(new[] { true, true }, save.scenes["Monte"].bloks["Monte-Bohio1"]);
        Assert.Equal(new[] { true, true }, save.scenes["Bohio"].bloks["Pueblo-Bohio1"]);

        // One of the cook's tasks done elsewhere and no provisions held: handing over nothing leads to his next node.
        looks = Host.Looks(Host.Continue + "press Cocinero\n" + Talk + "click Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 6\nlook\n",
            Host.WriteSave("Campamento", "CamaraEntrada", s => { s.scenes = save.scenes; s.idMissions = save.idMissions; s.AddIdMissionCompleted(new List<int> { 0, 1, 2 }); }));
        // With no provisions to hand over, the menu offers the cook's next node and not the
        // hand-over question.
        Assert.Contains("Pregunta3: Aquí tienes más.", looks[1]);

        // Reuses the folder saved by the second run. Handing over the provisions strikes and
        // deletes Task2 to Task4 while Task5 is written. The rows then close up, and the game ends
        // through the Menus cinematic into the credits. Escape closes the credits, Play starts the
        // Bohio cinematic with its subtitle, and the saved level goes back to Bohio.
        looks = Host.Looks(Host.Continue + "press Cocinero\n" + Talk + "click Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 4\nlook\nwait 4\nlook\n"
            + "click Pregunta3\nwait 1\nkey Mouse0\nwait 1\nkey Mouse0\nwait 10\nlook\nwait 13\nlook\nkey Escape\nwait 1\nlook\nclick Play\nwait 3\nlook\n", data);
        Assert.Contains("tasks: Showed, Task2 Pen Idle Strike Deleted, Task3 Pen Idle Strike Deleted, Task4 Pen Idle Strike Deleted, Task5 Pen Pen Strike Idle\n", looks[1]);
        Assert.Contains("tasks: Idle\n", looks[2]);
        Assert.Contains("Task1: Entregar la llave\n", looks[2]);
        Assert.DoesNotContain("Task2", looks[2]);
        Assert.Contains("Pregunta3: ¿Ya está la comida?", looks[2]);
        // The inventory is already empty at the Cargando screen, before the menus come back.
        Assert.Contains("slots -, -, -, -, -", looks[3]);
        Assert.StartsWith("Cargando", looks[3]);
        Assert.Contains("video: Cinematica_Menus playing", looks[3]);
        Assert.StartsWith("Menus", looks[4]);
        Assert.Contains("menus: Credits_Menu", looks[4]);
        Assert.Contains("menus: none", looks[5]);
        Assert.Contains("video: Cinematica_Bohio playing", looks[6]);
        Assert.Contains("Subtitle: Lino despierta en el bohío.", looks[6]);
        save = Host.ReadSave(data);
        Assert.Equal("Bohio", save.currentLevel);
    }

    /// <summary>
    /// ParseDataTextXML takes a dialogue index that counts from 1: 1 gives the first
    /// &lt;dialogue&gt; and 2 the second. Each result is keyed by question text, and an index of 0
    /// or 3, out of range here, returns null.
    /// </summary>
    [Fact]
    public void Rules_DialogueNodeCountsFromOne_ItsQuestionsAnswersAndFlags_NoNodeIsNull()
    {
        TextAsset xml = new TextAsset("<conversation><dialogue><question nextDialogue='1' task='0' exit='0'><text>A</text><answers><answer ti='0' tf='2'>a1</answer><answer ti='2' tf='4'>a2</answer></answers></question>"
            + "<question nextDialogue='0' task='0' exit='1'><text>B</text><answers/></question></dialogue><dialogue><question nextDialogue='0' task='12' exit='0'><text>C</text><answers/></question></dialogue></conversation>");
        Dictionary<string, LoadDataXML.answer> first = new LoadDataXML().ParseDataTextXML(xml, 1), second = new LoadDataXML().ParseDataTextXML(xml, 2);
        Assert.Equal(new[] { "A", "B" }, first.Keys);
        Assert.Equal(new[] { "a1", "a2" }, first["A"].L_attAnsw.Select(a => a.subAnswer));
        // tf='4' on the second answer becomes its TimeEnd of 4.
        Assert.Equal(4, first["A"].L_attAnsw[1].TimeEnd);
        // nextDialogue, task and exit are read as integers from the attributes of the first
        // question: 1, 0 and 0.
        Assert.Equal((1, 0, 0), (first["A"].nextDialogue, first["A"].task, first["A"].exitConversation));
        Assert.Equal(1, first["B"].exitConversation);
        Assert.Equal(new[] { "C" }, second.Keys);
        Assert.Equal(12, second["C"].task);
        Assert.Null(new LoadDataXML().ParseDataTextXML(xml, 0));
        Assert.Null(new LoadDataXML().ParseDataTextXML(xml, 3));
    }

    [Fact]
    public void Rules_SevenRows_ListsBelowSevenThatFit_ReorganizeClosesGapsAndFreesOneRow()
    {
        Host.Clear();
        // The static Instance is shared between tests, so it is cleared before the test and again
        // in finally.
        MissionScript.Instance = null;
        MissionScript tasks = new GameObject("Tasks").AddComponent<MissionScript>();
        try
        {
            tasks.missions = Enumerable.Range(1, 7).Select(i => new GameObject("Task" + i, typeof(Text)).GetComponent<Text>()).ToList();
            (tasks.idsMission, tasks.idsMissionCompleted) = (new List<int>(), new List<int>());
            // Eight missions go into seven rows, so neither m7 nor the item added next may appear.
            for (int i = 0; i < 8; i++) tasks.AddMission("m" + i);
            tasks.AddItemListMission("x");
            Assert.Equal(new[] { "m0", "m1", "m2", "m3", "m4", "m5", "m6" }, tasks.missions.Select(t => t.text));
            // Range(2, 6) gives ids 2 to 7 and Range(2, 7) gives ids 2 to 8. For these inputs the
            // asserts expect no pending flag and both id lists empty.
            tasks.AddListMissions(Enumerable.Range(2, 6).ToList());
            tasks.DeleteListMissions(Enumerable.Range(2, 7).ToList());
            Assert.False(tasks.write_List_missions || tasks.delete_List_missions || tasks.end_Delete_List_Missions);
            Assert.Empty(tasks.idsMission.Concat(tasks.idsMissionCompleted));

            // Blanks rows 1 and 3 to leave gaps for the private ReorganizeMissions, which is
            // invoked by reflection.
            tasks.missions[1].text = tasks.missions[3].text = string.Empty;
            typeof(MissionScript).GetMethod("ReorganizeMissions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tasks, null);
            tasks.AddListMissions(new List<int> { 3 });
            tasks.DeleteListMissions(new List<int> { 3 });
            // Unlike the longer lists above, adding and then deleting the single id 3 leaves both
            // flags set and puts 3 in the completed list.
            Assert.True(tasks.write_List_missions && tasks.delete_List_missions);
            Assert.Equal(new[] { 3 }, tasks.idsMissionCompleted);
            tasks.AddMission("n");
            // The gaps close to m0, m2, m4, m5, m6. The sixth row stays blank and n lands in the
            // seventh.
            Assert.Equal(new[] { "m0", "m2", "m4", "m5", "m6", "", "n" }, tasks.missions.Select(t => t.text));
        }
        finally { Host.Clear(); MissionScript.Instance = null; }
    }

    /// <summary>
    /// Marks milestones 1 and 2 as reached in the manager's private save, then asks the manager to
    /// run each of them. The door under the BlockWall-tagged Cuarto-Patio parent must stay
    /// inactive, which shows that neither milestone ran again.
    /// </summary>
    [Fact]
    public void Rules_MilestoneAlreadyReached_RunsNoMore()
    {
        Host.Clear();
        // SceneManager is static, so the current value is kept here and put back in finally.
        Manager before = Manager.SceneManager;
        StateBlock door;
        using (Engine.Building())
        {
            Manager.SceneManager = new GameObject("Game").AddComponent<Manager>();
            // The manager object is set inactive; only the door's parent is activated below.
            Manager.SceneManager.gameObject.SetActive(false);
            door = new GameObject("Cuarto").AddComponent<StateBlock>();
            door.transform.SetParent(new GameObject("Cuarto-Patio") { tag = "BlockWall" }.transform);
        }
        Engine.Activate(door.transform.parent.gameObject);
        try
        {
            Salva salva = (Salva)typeof(Manager).GetField("salva", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager.SceneManager);
            salva.AddIdHitosCompled(1);
            salva.AddIdHitosCompled(2);
            foreach (int hito in new[] { 1, 2 }) typeof(Manager).GetMethod("OnAttempt_ExecuteHito", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Manager.SceneManager, new object[] { hito });
            Assert.False(door.active);
        }
        finally { Manager.SceneManager = before; Host.Clear(); }
    }
}
