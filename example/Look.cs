// The host's `look`: what the screen shows, one fact a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Print writes the state of the running scene to the console, one fact per line. The player, view,
/// HUD, tasks, inventory and object lines appear only when a Manager exists.
/// </summary>
static class Look
{
    /// <summary>
    /// Builds the slash-joined path from the root. For example, the river under Scene prints as
    /// Scene/Rio.
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    /// <summary>
    /// The candidate names are the controller's default state followed by every transition's
    /// target, and the first one that layer 0's current state matches by IsName is returned. For
    /// Strike the candidates are Idle and Deleted. First throws when none match.
    /// </summary>
    static string State(Animator a) { return a.runtimeAnimatorController.transitions.Select(t => t.to).Prepend(a.runtimeAnimatorController.defaultState).First(a.GetCurrentAnimatorStateInfo(0).IsName); }

    public static void Print()
    {
        Manager m = Manager.SceneManager;
        Console.WriteLine("level: " + Application.loadedLevelName);
        Console.WriteLine("time scale: " + Time.timeScale);
        // Without a Music_Player instance, or with no clip, the line is "music: none". Otherwise
        // the clip is printed with its index in audio_clips.
        AudioSource music = Music_Player.Instance ? Music_Player.Instance.GetComponent<AudioSource>() : null;
        if (music && music.clip)
            Console.WriteLine("music: clip " + Music_Player.Instance.audio_clips.IndexOf(music.clip) + " " + music.clip.name + (music.isPlaying ? " playing" : " stopped") + " volume " + music.volume);
        else Console.WriteLine("music: none");
        Console.WriteLine("cursor: " + (Cursor.visible ? "visible" : "hidden") + (Cursor.texture ? " " + Cursor.texture.name : string.Empty));
        if (m)
        {
            Transform p = m.Player.transform;
            string move = State(p.GetComponent<Animator>());
            // Speed is shown only while the NavMeshAgent has a path. The "steps" suffix appears
            // while the player's AudioSource plays.
            string walk = p.GetComponent<NavMeshAgent>().hasPath ? " speed " + p.GetComponent<NavMeshAgent>().speed : string.Empty;
            Console.WriteLine("player: " + (p.gameObject.activeInHierarchy ? "shown at " + p.position + " facing " + p.forward + " " + move + walk + (p.GetComponent<AudioSource>().isPlaying ? " steps" : string.Empty) : "hidden"));
            // The view object is found by the name held in DataCamera's activePoint. The printed
            // camera position is DataCamera's own transform, not the view's.
            GameObject view = GameObject.Find(DataCamera.Intance.activePoint);
            AudioSource ambient = view ? view.GetComponent<AudioSource>() : null;
            // Lists only the enabled behaviours in the view's CameraEffects, each as its type
            // name.
            string effects = view ? string.Concat(view.GetComponent<CameraEffects>().effects.Where(e => e.enabled).Select(e => " " + e.GetType().Name)) : string.Empty;
            if (view) Console.WriteLine("view: " + view.name + " camera at " + DataCamera.Intance.transform.position + (ambient.isPlaying ? " ambient " + ambient.clip.name : string.Empty) + ", effects" + (effects == string.Empty ? " none" : effects));
            // Collects the names of the active HUD panels, in the order Inventario, Tareas, Quick,
            // Hint.
            string[] hud = new[] { m.Inventario, m.Tareas, m.Quick, m.Hint }.Where(g => g.activeInHierarchy).Select(g => g.name).ToArray();
            Console.WriteLine("hud: " + (hud.Length == 0 ? "hidden" : string.Join(", ", hud)));
            MissionScript tasks = MissionScript.Instance;
            // Prints the tasks panel's state, then each row whose "Delete" child is activeSelf,
            // along with the state of every Animator under that row.
            Console.WriteLine("tasks: " + State(tasks.GetComponent<Animator>()) + string.Concat(tasks.missions.Where(r => r.transform.FindChild("Delete").gameObject.activeSelf).Select(r => ", " + r.name + string.Concat(r.GetComponentsInChildren<Animator>().Select(a => " " + a.name + " " + State(a))))));
            InvScript bag = InvScript.intance;
            // Each slot prints its Item's names, or "-" when the slot holds no Item. The dragged
            // icon is added only while dragedIcon is set.
            Console.WriteLine("inventory: " + (bag.GetComponent<Animator>().GetBool("Show") ? "shown" : "hidden") + ", slots " + string.Join(", ", bag.listSlots.Select(s => s.GetComponentInChildren<Item>()?.names ?? "-")) + (bag.dragedIcon ? ", dragging " + bag.DragIcon.names + " at " + bag.DragIconInv.transform.position : string.Empty));
            foreach (Objects o in UnityEngine.Object.FindObjectsOfType<Objects>())
            {
                Animator oa = o.GetComponent<Animator>();
                // A state is printed only for an enabled Animator with a controller. Bohio's log
                // has an Animator with no controller, so its line carries no state.
                string state = oa && oa.enabled && oa.runtimeAnimatorController ? " " + State(oa) : string.Empty;
                Console.WriteLine("object " + Path(o.transform) + ": estado " + o.estado + (o.GetComponent<MeshRenderer>().enabled ? " " + o.GetComponent<MeshRenderer>().sharedMaterial.name : " hidden") + " at " + o.transform.position + " turned " + o.transform.eulerAngles + state);
            }
        }
        // The blur line appears only when UI_Manager exists and its Main_Camera has a Blur.
        if (UI_Manager.Instance && UI_Manager.Instance.Main_Camera.GetComponent<Blur>() is Blur blur) Console.WriteLine("blur: " + (blur.enabled ? "on" : "off"));
        Console.WriteLine("screen: " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " fullscreen" : " window") + ", quality " + QualitySettings.GetQualityLevel());
        // Excludes the music source, which was already printed above.
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip && a != music))
            Console.WriteLine("sound: " + a.clip.name + " volume " + a.volume);
        string[] menus = UnityEngine.Object.FindObjectsOfType<MenuID>().Select(x => x.name).ToArray();
        Console.WriteLine("menus: " + (menus.Length == 0 ? "none" : string.Join(", ", menus)));
        foreach (RawImage video in UnityEngine.Object.FindObjectsOfType<RawImage>().Where(r => r.isActiveAndEnabled && r.texture is MovieTexture))
            Console.WriteLine("video: " + video.texture.name + (((MovieTexture)video.texture).isPlaying ? " playing" : " paused"));
        string[] images = UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.isActiveAndEnabled && i.sprite && i.GetComponentInParent<Canvas>()).Select(i => i.sprite.name + (i.GetComponent<FillLoadImage>() ? " filled " + i.fillAmount : string.Empty)).ToArray();
        if (images.Length > 0) Console.WriteLine("images: " + string.Join(", ", images));
        foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>().Where(s => s.isActiveAndEnabled)) Console.WriteLine("slider " + Path(s.transform) + ": " + s.value);
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => t.isActiveAndEnabled)) Console.WriteLine("toggle " + Path(t.transform) + ": " + (t.isOn ? "on" : "off"));
        // Empty texts are skipped, and newlines become " / " so each text stays on one output
        // line.
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled && t.text != string.Empty))
            Console.WriteLine("text " + Path(t.transform) + ": " + t.text.Replace("\n", " / "));
        // Intensity is formatted with three decimals in the invariant culture, so the output does
        // not change with the machine's locale.
        foreach (Light l in UnityEngine.Object.FindObjectsOfType<Light>().Where(l => l.isActiveAndEnabled))
            Console.WriteLine("light " + Path(l.transform) + ": intensity " + l.intensity.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
        // Only materials whose texture offset has moved from zero are listed.
        foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.isActiveAndEnabled && r.sharedMaterial && r.sharedMaterial.mainTextureOffset != Vector2.zero))
            Console.WriteLine("material " + Path(r.transform) + ": " + r.sharedMaterial.name + " offset " + r.sharedMaterial.mainTextureOffset.ToString("F2"));
        // A text counts as highlighted while its colour equals selected_color. For main-menu
        // entries that is the hovered state, which also turns on the Outline.
        foreach (TextEffect e in UnityEngine.Object.FindObjectsOfType<TextEffect>().Where(e => e.GetComponent<Text>().color.Equals(e.selected_color)))
            Console.WriteLine("highlighted: " + Path(e.transform) + (e.GetComponent<Outline>().enabled ? ", outlined" : string.Empty));
    }
}
