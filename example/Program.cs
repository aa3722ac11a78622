// The host: it plays the engine's part for the game's scripts. It builds the scenes from the real
// classes (Scenes.cs), runs the frames, and turns the commands typed on standard input into the
// player's keys and mouse (../shared/JOBS.md lists them). Debug.Log goes to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        // Only when UNITY_DATA_PATH is unset or empty, this walks up from the program's base
        // directory to the first folder that holds both an Assets folder and
        // Assembly-CSharp.csproj. It then points the variable at that Assets folder. If no such
        // folder is found, the variable stays unset.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_DATA_PATH")))
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
                {
                    Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(d.FullName, "Assets"));
                    break;
                }
        }
        // Scenes are registered and Mouse.Update is hooked before Present is loaded.
        Stage.Register();
        Engine.BeforeUpdate += Mouse.Update;
        Engine.LoadScene("Present");
        string line;
        // Reading stops at end of input or as soon as the engine reports a quit, so lines after a
        // quit are never run.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // A failing command is logged through Debug.LogException to standard error, and the
            // next line is still read.
            try { Run(line.Trim()); }
            catch (Exception e) { Debug.LogException(e); }
        }
        return 0;
    }

    static void Frames(int n) { for (int i = 0; i < n && !Engine.HasQuit; i++) Engine.Frame(); }

    static void Run(string line)
    {
        // Count 2 keeps everything after the first space as one argument: "type Name_Field some
        // text" gives command "type" and argument "Name_Field some text".
        string[] parts = line.Split(new[] { ' ' }, 2);
        string command = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (command)
        {
            case "":
                return;
            case "wait":
                // Seconds become frames at 60 per second, parsed with the invariant culture: "wait
                // 0.5" runs 30 frames, "wait 2" runs 120.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Frames((int)Math.Round(seconds * 60));
                else Console.WriteLine("wait needs seconds: " + arg);
                return;
            case "key":
            case "hold":
            case "free":
                if (!Enum.TryParse(arg, out KeyCode key)) { Console.WriteLine("unknown key: " + arg); return; }
                // key presses, runs a frame, releases and runs another (two frames); hold only
                // presses and free only releases, one frame each, so a hold and a free can bracket
                // other commands.
                if (command != "free") { Input.SetKey(key, true); Frames(1); }
                if (command != "hold") { Input.SetKey(key, false); Frames(1); }
                return;
            case "look":
                Look.Print();
                return;
            case "quit":
                // One frame runs after the quit request so the engine can act on it before the
                // loop checks HasQuit again.
                Application.Quit();
                Frames(1);
                return;
            case "release":
                Mouse.Release();
                Frames(1);
                return;
            // Only a bare point moves the cursor away; point with a name falls through to the
            // object lookup below.
            case "point" when arg == string.Empty:
                Mouse.Away();
                Frames(1);
                return;
        }
        // For type and slide the first word is the object name and the rest is the value, so their
        // targets can hold no space; other commands use the whole argument as the name.
        string target = arg, value = string.Empty;
        if (command == "type" || command == "slide")
        {
            string[] pv = arg.Split(new[] { ' ' }, 2);
            target = pv[0];
            value = pv.Length > 1 ? pv[1] : string.Empty;
        }
        if (!new[] { "click", "dblclick", "press", "point", "type", "slide" }.Contains(command))
        {
            Console.WriteLine("unknown command: " + command);
            return;
        }
        GameObject go = GameObject.Find(target);
        if (go == null) { Console.WriteLine("no object: " + target); return; }
        switch (command)
        {
            case "click": Mouse.Click(go, 1); break;
            case "dblclick": Mouse.Click(go, 2); break;
            case "press": Mouse.Press(go); break;
            case "point": Mouse.Point(go); break;
            case "type":
                // type needs an InputField on the object; slide needs a Slider and an
                // invariant-culture number, and sets value directly.
                if (go.GetComponent<InputField>() is InputField field) field.EnterText(value);
                else { Console.WriteLine("not an input field: " + target); return; }
                break;
            case "slide":
                if (go.GetComponent<Slider>() is Slider slider && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) slider.value = v;
                else { Console.WriteLine("not a slider value: " + arg); return; }
                break;
        }
        // Each object command ends with one more frame, after any frames the Mouse call ran
        // itself.
        Frames(1);
    }
}

/// <summary>
/// The mouse as Unity's input and event system see it. A UI element is reached through its handlers and
/// is taken to lie under the cursor; a world object moves the cursor to its place on screen, and each
/// frame the collider under the cursor gets OnMouseEnter/Over/Exit, and OnMouseDown/Up with the left button.
/// </summary>
static class Mouse
{
    /// <summary>
    /// hovered is the collider found under the cursor by the last Update; pressed is the collider
    /// that got OnMouseDown and still awaits OnMouseUp.
    /// </summary>
    static Collider hovered, pressed;
    /// <summary>
    /// pointedUI is the UI element last sent pointer-enter; pressedUI is the element held by the
    /// press command until release.
    /// </summary>
    static GameObject pointedUI, pressedUI;
    static readonly PointerEventData Left = new PointerEventData { button = PointerEventData.InputButton.Left };

    static bool IsUI(GameObject go) { return go.transform is RectTransform; }

    static Camera View()
    {
        Camera[] cams = UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        // Among enabled cameras, one not tagged MainCamera is preferred, so a level's view camera
        // wins over the main camera; otherwise the first enabled one, or null when none is
        // enabled.
        return cams.FirstOrDefault(c => !c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
    }

    /// <summary>Sends the mouse messages for this frame, before the scripts' Update.</summary>
    public static void Update()
    {
        Camera cam = View();
        Collider now = null;
        if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity)) now = hit.collider;
        // On a change, OnMouseExit goes to the old collider before OnMouseEnter goes to the new
        // one; OnMouseOver then follows every frame, the entering frame included.
        if (now != hovered)
        {
            if (hovered) Send(hovered, "OnMouseExit");
            hovered = now;
            if (now) Send(now, "OnMouseEnter");
        }
        if (hovered) Send(hovered, "OnMouseOver");
        // OnMouseDown needs the button to go down this frame over a collider, which is kept so
        // OnMouseUp reaches it even after the cursor moves off.
        if (Input.GetMouseButtonDown(0) && hovered) { pressed = hovered; Send(pressed, "OnMouseDown"); }
        if (Input.GetMouseButtonUp(0) && pressed) { Send(pressed, "OnMouseUp"); pressed = null; }
    }

    static void Send(Collider c, string message)
    {
        if (!c) return;
        foreach (MonoBehaviour m in c.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled)) Engine.Call(m, message);
    }

    static void Frame() { Engine.Frame(); }

    static void Button(bool down) { Input.SetKey(KeyCode.Mouse0, down); Frame(); }

    public static void Click(GameObject go, int times)
    {
        // UI click: pointer-down then pointer-click handlers, no pointer-up, and an input field is
        // selected. Frames run only between repeats, so dblclick is down, click, frame, down,
        // click.
        if (IsUI(go))
        {
            for (int i = 0; i < times; i++)
            {
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Left);
                foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(Left);
                if (go.GetComponent<InputField>() is InputField f) f.Select();
                if (i + 1 < times) Frame();
            }
            return;
        }
        // World click: one frame for Point, then two per click, so dblclick runs 1 + 4 frames
        // before Run's own.
        Point(go);
        for (int i = 0; i < times; i++) { Button(true); Button(false); }
    }

    public static void Press(GameObject go)
    {
        if (IsUI(go))
        {
            // The UI click is held back until Release, which decides whether it still counts.
            pressedUI = go;
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Left);
            return;
        }
        Point(go);
        // No frame runs here; Run's next frame lets Update send OnMouseDown.
        Input.SetKey(KeyCode.Mouse0, true);
    }

    public static void Release()
    {
        if (pressedUI)
        {
            // The click fires if the pointer is still on the pressed element or on no UI element;
            // pointing at another element cancels it.
            if (pressedUI == pointedUI || pointedUI == null)
                foreach (IPointerClickHandler h in pressedUI.GetComponents<IPointerClickHandler>()) h.OnPointerClick(Left);
            pressedUI = null;
        }
        Input.SetKey(KeyCode.Mouse0, false);
    }

    /// <summary>Over a UI element: its active pointer-enter handlers, as Unity's event system sends them; over a world object: the cursor moves there.</summary>
    public static void Point(GameObject go)
    {
        if (IsUI(go))
        {
            if (pointedUI == go) return;
            LeaveUI();
            pointedUI = go;
            foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled)) h.OnPointerEnter(Left);
            return;
        }
        LeaveUI();
        Camera cam = View();
        Collider c = go.GetComponent<Collider>();
        // A BoxCollider is aimed at its bounds centre, else at the object's position: the unscaled
        // player at (0, 0, 20) with box centre (0, 1, 0) is aimed at (0, 1, 20), mid-body.
        Vector3 place = c is BoxCollider box ? box.bounds.center : go.transform.position;
        if (cam) Input.mousePosition = cam.WorldToScreenPoint(place);
        Frame();
    }

    public static void Away()
    {
        LeaveUI();
        // The cursor goes far off the screen; no frame runs here, so the next frame raycasts from
        // there.
        Input.mousePosition = new Vector3(-10000, -10000, 0);
    }

    static void LeaveUI()
    {
        if (!pointedUI) { pointedUI = null; return; }
        foreach (IPointerExitHandler h in pointedUI.GetComponents<IPointerExitHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled)) h.OnPointerExit(Left);
        pointedUI = null;
    }
}
