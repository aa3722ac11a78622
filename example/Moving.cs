// The host's ways around: Bohio's room joined to its living room and yard by door zones, its gates to
// the other levels, and those levels (Monte, Pueblo, Campamento): one view each with gates back.
using UnityEngine;
using static Build;

static partial class Stage
{
    static partial void RegisterLevels()
    {
        Engine.RegisterScene("Monte", () => Level("CamaraRio", 4, "Monte-Bohio Bohio", "Campamento-Monte Campamento"));
        Engine.RegisterScene("Pueblo", () => Level("CamaraCalle", 5, "Pueblo-Bohio Bohio"));
        Engine.RegisterScene("Campamento", () => Level("CamaraEntrada", 3, "Campamento-Monte Monte"));
    }

    /// <summary>Bohio's living room (north of the room) and yard (east), their floors, a rug in the room, the doors and the gates.</summary>
    static partial void BohioViews(GameObject scene)
    {
        Transform cameras = GameObject.Find("Cameras").transform;
        GameObject room = cameras.Find("CamaraCuarto").gameObject;
        GameObject hall = ViewCamera(cameras, "CamaraSala", new Vector3(0, 8, 52), new Vector3(0, 0, 40), 2);
        GameObject yard = ViewCamera(cameras, "CamaraPatio", new Vector3(20, 8, 8), new Vector3(20, 0, 20), 2);
        Floor(scene.transform, "Floor_Sala", new Vector3(0, -0.5f, 40), new Vector3(20, 1, 20));
        Floor(scene.transform, "Floor_Patio", new Vector3(20, -0.5f, 20), new Vector3(20, 1, 20));
        Floor(scene.transform, "Rug", new Vector3(5, 0, 25), new Vector3(3, 0.1f, 3));
        Door(scene.transform, "Cuarto-Sala", room, hall, new Vector3(0, 0, 29), new Vector3(0, 0, 31), true, "al cuarto", "to the bedroom", "a la sala", "to the living room");
        Door(scene.transform, "Cuarto-Patio", room, yard, new Vector3(9, 0, 20), new Vector3(11, 0, 20), false, "al cuarto", "to the bedroom", "al patio", "to the yard");
        Gate(scene.transform, "Monte-Bohio", "Monte", room, hall, new Vector3(-9, 0, 20));
        Gate(scene.transform, "Pueblo-Bohio", "Pueblo", hall, room, new Vector3(9, 0, 40));
    }

    /// <summary>A level of one view (its StatePoint shows the cursor) over its ground, with its gates ("&lt;wall&gt; &lt;level&gt;") on the west and east walls.</summary>
    static void Level(string view, int ambientClip, params string[] gates)
    {
        GameObject scene = Go("Scene");
        GameObject cam = ViewCamera(Go("Cameras").transform, view, new Vector3(0, 8, 8), new Vector3(0, 0, 20), ambientClip);
        cam.Add<StatePoint>();
        Floor(scene.transform, "Ground", new Vector3(0, -0.5f, 20), new Vector3(20, 1, 20));
        for (int i = 0; i < gates.Length; i++)
            Gate(scene.transform, gates[i].Split(' ')[0], gates[i].Split(' ')[1], cam, cam, new Vector3(i == 0 ? -9 : 9, 0, 20));
        LevelObjects(scene, cam);
    }

    static void Floor(Transform scene, string name, Vector3 centre, Vector3 size)
    {
        GameObject floor = Go(name, scene);
        floor.transform.position = centre;
        floor.Add<BoxCollider>(b => b.size = size);
    }

    /// <summary>A clickable zone (StateBlock) between the views point1 and point2; a closed one refuses with its message.</summary>
    static StateBlock Zone(Transform wall, string name, Vector3 at, int tipo, bool open, GameObject view1, GameObject view2, string hint, string hintEnglish)
    {
        GameObject zone = Go(name, wall);
        zone.transform.position = at;
        zone.Add<BoxCollider>(b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(1.5f, 2, 1.5f); });
        return zone.Add<StateBlock>(s =>
        {
            s.tipo = tipo;
            s.active = open;
            s.point1 = view1;
            s.point2 = view2;
            s.cursorTexture = new Texture2D("Door_Cursor");
            s.hintDestination = new[] { hint, hintEnglish };
            s.mensajeNegativo = open ? new[] { string.Empty, string.Empty } : new[] { "La puerta está cerrada.", "The door is closed." };
        });
    }

    /// <summary>An entry point: a flat trigger on the floor that the player walks or is warped into.</summary>
    static GameObject Entry(Transform zone, Vector3 at)
    {
        GameObject entry = Go("Entrada", zone);
        entry.transform.position = at;
        entry.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(0, 0.1f, 0); b.size = new Vector3(1, 0.2f, 1); });
        return entry;
    }

    /// <summary>
    /// A door zone (tipo 2): a BlockWall with one StateBlock on each side, named by the wall's two ends; each
    /// side holds its view's entry point (ChangeCamera), two steps back and two aside (out of the line from the
    /// camera to the door), and hints at the other view.
    /// </summary>
    static void Door(Transform scene, string name, GameObject view1, GameObject view2, Vector3 side1, Vector3 side2, bool open, params string[] rooms)
    {
        Transform wall = Go(name, scene, true, "BlockWall").transform;
        StateBlock one = Zone(wall, name.Split('-')[0], side1, 2, open, view1, view2, "Ir " + rooms[2], "Go " + rooms[3]);
        StateBlock two = Zone(wall, name.Split('-')[1], side2, 2, open, view1, view2, "Ir " + rooms[0], "Go " + rooms[1]);
        Vector3 step = side1 - side2, aside = new Vector3(step.z, 0, step.x);
        GameObject entry1 = Entry(one.transform, side1 + step + aside), entry2 = Entry(two.transform, side2 - step + aside);
        entry1.Add<ChangeCamera>();
        entry2.Add<ChangeCamera>();
        foreach (StateBlock s in new[] { one, two }) { s.beginPoint1 = entry1; s.beginPoint2 = entry2; }
    }

    /// <summary>
    /// A gate to another level (tipo 1) on an east or west wall: a BlockWall with one StateBlock whose entry point
    /// (ChangeLevel) places a player coming from that level two steps inside, facing into the room.
    /// </summary>
    static void Gate(Transform scene, string name, string level, GameObject view, GameObject other, Vector3 at)
    {
        StateBlock gate = Zone(Go(name, scene, true, "BlockWall").transform, "Puerta", at, 1, true, view, other, "Ir a " + level, "Go to " + level);
        gate.levelName = level;
        Vector3 inward = new Vector3(at.x > 0 ? -2 : 2, 0, 0);
        gate.beginPoint1 = Entry(gate.transform, at + inward);
        Transform look = Go("Mirada", gate.beginPoint1.transform).transform;
        look.position = at + inward * 2;
        gate.beginPoint1.Add<ChangeLevel>(c => c.look_point = look);
    }
}
