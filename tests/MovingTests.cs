/*
 * Drives the game with scripted input (click, dblclick, press, point, release, key, wait, look)
 * and checks the text snapshot that each look produces, covering walking, changing view through
 * doors, changing level and travelling by the map. The scripted tests start either from
 * Host.Playing or from a save written by SaveWithPlaces. The last test builds a small scene
 * in-process and steps frames itself, so it reads the NavMeshAgent directly instead of parsing a
 * snapshot.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Walking, changing view, changing level and the map; then the rules they rest on.</summary>
public class MovingTests
{
    /// <summary>A save in Bohio's room whose map has the given places released; Play continues it.</summary>
    static string SaveWithPlaces(params string[] places)
    {
        // The callback copies the names into nameLocationActiveMap from slot 0 on; the remaining
        // slots keep what WriteSave put there, and Array.CopyTo throws if more names are given
        // than the map has slots.
        return Host.WriteSave("Bohio", "CamaraCuarto", save => places.CopyTo(save.nameLocationActiveMap, 0));
    }

    [Fact]
    public void Walking_ClickWalksWithSteps_DoubleClickTrots_ArrivalIdles_DoorClickStays_ClosedDoorClickNotKeptForLater()
    {
        // Looks are read in order from index 1. They come after: the rug walk starts, arrival, the
        // ground double-click, the trot's end, the click on the closed patio door, and the Sapo
        // take with the Coger action.
        string[] looks = Host.Looks(Host.Playing + "click Rug\nwait 0.5\nlook\nwait 7\nlook\ndblclick Ground\nwait 0.5\nlook\nwait 3\nlook\nclick Cuarto-Patio/Cuarto\nwait 1\nlook\n"
            + "press Sapo\nwait 0.6\npoint Coger\nrelease\nwait 8\nlook\n");
        // Half a second into the walk, the x coordinate has moved off zero but is still below one.
        Assert.Matches(@"player: shown at \(0\.[1-9].*Walk speed 1 steps", looks[1]);
        Assert.Contains("player: shown at (4.9, 0.0, 24.8) facing (0.7, 0.0, 0.7) Idle\n", looks[2]);
        Assert.Contains("Troot speed 2.5", looks[3]);
        Assert.Contains("player: shown at (0.0, 0.0, 19.3) facing (-0.7, 0.0, -0.7) Idle\n", looks[4]);
        // The closed door leaves the player exactly where and how the trot ended, and the refusal
        // shows in the right balloon instead.
        Assert.Contains("player: shown at (0.0, 0.0, 19.3) facing (-0.7, 0.0, -0.7) Idle\n", looks[5]);
        Assert.Contains("Globe_Right/Text: La puerta está cerrada.", looks[5]);
        // Eight seconds after the take, the view is still the room's, so the refused door click
        // was not replayed afterwards.
        Assert.Contains("view: CamaraCuarto", looks[6]);
    }

    [Fact]
    public void ChangingView_HoverHints_DoubleClickWarps_ClickWalksIn_ClosedDoorRefuses()
    {
        // Hovering gives the cursor and hint. A double-click on the room side puts the player in
        // the living room at once, while a single click on the living-room side trots back and
        // changes view only on arrival.
        string[] looks = Host.Looks(Host.Playing + "point Cuarto-Sala/Cuarto\nlook\ndblclick Cuarto-Sala/Cuarto\nwait 0.5\nlook\nclick Cuarto-Sala/Sala\nwait 0.5\nlook\nwait 3\nlook\ndblclick Cuarto-Patio/Cuarto\nwait 1\nlook\n");
        Assert.Contains("cursor: visible Door_Cursor", looks[1]);
        Assert.Contains("text Game/Canvas/Hint: Ir a la sala", looks[1]);
        Assert.Contains("player: shown at (-2.0, 0.0, 33.0)", looks[2]);
        Assert.Contains("view: CamaraSala camera at (0.0, 8.0, 52.0) ambient CamaraSala_Ambient", looks[2]);
        // Half a second after the click the view has not yet changed, although the player is
        // already moving at trot speed 2.5.
        Assert.Contains("Troot speed 2.5", looks[3]);
        Assert.Contains("view: CamaraSala", looks[3]);
        Assert.Contains("player: shown at (-1.8, 0.0, 27.8)", looks[4]);
        // Joining "Idle" and the view line pins that the player is standing still when the view
        // switches back to CamaraCuarto.
        Assert.Contains("Idle\nview: CamaraCuarto camera at (0.0, 8.0, 8.0) ambient CamaraCuarto_Ambient", looks[4]);
        Assert.Contains("text Game/Canvas/GlobesInformation/Globe_Right/Text: La puerta está cerrada.", looks[5]);
    }

    [Fact]
    public void ChangingLevel_DoorLoadsMonteAtItsGate_PlayResumes_AndBack()
    {
        // After the door, the loading screen shows at 0.2 s and Monte at 2 s. A ground click then
        // checks that control is back, and the same door in Monte returns to Bohio.
        string[] looks = Host.Looks(Host.Playing + "dblclick Monte-Bohio/Puerta\nwait 0.2\nlook\nwait 2\nlook\nclick Ground\nwait 0.5\nlook\ndblclick Monte-Bohio/Puerta\nwait 3\nlook\n");
        Assert.StartsWith("Cargando", looks[1]);
        // Each look starts with the level name, then the time scale and music lines, so StartsWith
        // checks all three in order.
        Assert.StartsWith("Monte\ntime scale: 1\nmusic: clip 4 Monte_Ambient playing", looks[2]);
        Assert.Contains("cursor: visible", looks[2]);
        // Both the arrival in Monte and the later return to Bohio place the player at (-7, 0, 20)
        // facing +x. Only the view differs: CamaraRio in Monte, CamaraCuarto in Bohio.
        Assert.Contains("player: shown at (-7.0, 0.0, 20.0) facing (1.0, 0.0, -0.0) Idle\nview: CamaraRio", looks[2]);
        Assert.Contains("hud: Inventory, Tasks, Quick, Hint", looks[2]);
        Assert.Contains("Walk speed 1", looks[3]);
        Assert.StartsWith("Bohio", looks[4]);
        Assert.Contains("player: shown at (-7.0, 0.0, 20.0) facing (1.0, 0.0, -0.0) Idle\nview: CamaraCuarto", looks[4]);
    }

    [Fact]
    public void Map_OpensAsleep_CurrentPlaceCloses_OtherPlaceLoadsAtItsGate()
    {
        // This test uses its own start instead of Host.Playing so that the save can release the
        // Hut and River places. Opening the map sets the time scale to 0 and hides the HUD.
        // Clicking the current place (Hut, while in Bohio) only closes the map, and clicking River
        // loads Monte.
        string[] looks = Host.Looks("wait 6\nclick Play\nwait 3\nkey M\nlook\nclick Hut\nwait 0.5\nlook\nkey M\nclick River\nwait 3\nlook\nkey M\nlook\n", SaveWithPlaces("Hut_Container", "River_Container"));
        Assert.StartsWith("Bohio\ntime scale: 0", looks[1]);
        Assert.Contains("hud: hidden", looks[1]);
        Assert.Contains("menus: Map Menu", looks[1]);
        Assert.Contains("Map Menu/River_Container/River_Label: Monte", looks[1]);
        Assert.StartsWith("Bohio\ntime scale: 1", looks[2]);
        Assert.Contains("menus: none", looks[2]);
        Assert.StartsWith("Monte\ntime scale: 1", looks[3]);
        Assert.Contains("player: shown at (-7.0, 0.0, 20.0) facing (1.0, 0.0, -0.0) Idle\nview: CamaraRio", looks[3]);
        Assert.Contains("Map Menu/Hut_Container/Hut_Label: Bohio", looks[4]);
        // Once in Monte, the map lists Hut but not River, the place the player is now in.
        Assert.DoesNotContain("River_Label", looks[4]);
    }

    /// <summary>Leaving Bohio by the map resets its doors, so the room's door (hidden once used) is back on return.</summary>
    [Fact]
    public void Map_ResetsTheDoorsOfTheLevelLeft()
    {
        // The room door is used once, Bohio is left and re-entered by the map, and the same
        // double-click must still move the player to the living room.
        string[] looks = Host.Looks("wait 6\nclick Play\nwait 3\ndblclick Cuarto-Sala/Cuarto\nwait 1\nkey M\nclick River\nwait 3\nkey M\nclick Hut\nwait 3\nlook\ndblclick Cuarto-Sala/Cuarto\nwait 1\nlook\n", SaveWithPlaces("Hut_Container", "River_Container"));
        Assert.Contains("view: CamaraCuarto", looks[1]);
        Assert.Contains("player: shown at (-2.0, 0.0, 33.0)", looks[2]);
        Assert.Contains("view: CamaraSala", looks[2]);
    }

    /// <summary>Player_Movement in-process: a click on the floor does not walk while an item is dragged.</summary>
    [Fact]
    public void Clicks_NoneWhileAnItemIsDragged()
    {
        GameObject world, camera, player;
        using (Engine.Building())
        {
            world = new GameObject("World");
            GameObject holder = new GameObject("Singletons");
            holder.transform.SetParent(world.transform, false);
            // The singleton components sit on a deactivated holder, and the test reaches them only
            // through the static fields assigned here.
            holder.SetActive(false);
            Manager.SceneManager = holder.AddComponent<Manager>();
            Manager.SceneManager.current_level = "Bohio";
            Music_Player.Instance = holder.AddComponent<Music_Player>();
            InvScript.intance = holder.AddComponent<InvScript>();
            UI_Manager.Instance = holder.AddComponent<UI_Manager>();
            UI_Manager.Instance.Main_Camera = camera = new GameObject("View", typeof(Camera));
            GameObject floor = new GameObject("Floor", typeof(BoxCollider));
            player = new GameObject("Walker", typeof(Animator), typeof(NavMeshAgent), typeof(AudioSource));
            // Player_Movement gets a 0.4-second step clip to play while walking.
            player.AddComponent<Player_Movement>().step_audio_clip = new AudioClip("Step", 0.4f);
            foreach (GameObject go in new[] { camera, floor, player }) go.transform.SetParent(world.transform, false);
            camera.transform.position = new Vector3(0, 8, 8);
            camera.transform.LookAt(new Vector3(0, 0, 20));
            // The 20×1×20 box centred at y = -0.5 has its top face at y = 0, covering x −10..10
            // and z 10..30. The player at (0, 0, 20) and the target (4, 0, 24) both lie on it.
            floor.transform.position = new Vector3(0, -0.5f, 20);
            floor.GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            player.transform.position = new Vector3(0, 0, 20);
        }
        Engine.Activate(world);
        PlayerPrefs.SetInt("Interaccion", 0);
        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        Vector3 spot = camera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(4, 0, 24));
        // Presses the left button for one frame, releases it, and runs the given number of extra
        // frames. It returns the agent's speed if a path was set and 0 if not.
        Func<int, float> click = frames =>
        {
            Input.mousePosition = spot;
            Input.SetKey(KeyCode.Mouse0, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Mouse0, false);
            for (int i = 0; i < frames; i++) Engine.Frame();
            return agent.hasPath ? agent.speed : 0;
        };

        InvScript.intance.dragedIcon = true;
        // With an item marked as dragged, twenty frames after the click there is still no path,
        // and the player has not moved from (0, 0, 20).
        Assert.Equal(0, click(20));
        Assert.Equal(new Vector3(0, 0, 20), player.transform.position);
        // The drag flag lives on a static instance, so it is cleared before the world is destroyed
        // to keep it from leaking into other tests.
        InvScript.intance.dragedIcon = false;
        UnityEngine.Object.DestroyImmediate(world);
    }
}
