// The host's scene effects: the FPS counter, the player's face and animator parameters,
// the menu texts' hover colours and the extras pages' layout; in Bohio the fire light, the river
// and its flow, and a view point camera that looks at the player.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>The host's stand-in for Unity's EventTrigger on pointer enter and exit: the scene wires it like a button.</summary>
class PointerHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEvent onEnter = new UnityEvent(), onExit = new UnityEvent();
    public void OnPointerEnter(PointerEventData data) { onEnter.Invoke(); }
    public void OnPointerExit(PointerEventData data) { onExit.Invoke(); }
}

static partial class Stage
{
    static partial void PresentEffects(GameObject game, Transform canvas)
    {
        // The FPS counter: its own canvas, kept across levels and rendered by the main camera.
        GameObject fps = Ui("FPS_Canvas");
        fps.Add<Canvas>();
        fps.Add<RenderCamera>();
        fps.Add<NotDestroy>();
        Text(fps.transform, "FPS", string.Empty).gameObject.Add<FPS>();

        // Lino's animator parameters and face: the reference's height picks the expression.
        Transform player = game.transform.Find("Player");
        player.gameObject.Add<linoManager>(l => l.Animator = player.GetComponent<Animator>());
        Transform expression = Go("Expresion", player).transform;
        expression.localPosition = new Vector3(0, 1.5f, 0);
        GameObject face = Go("Cara", player);
        face.Add<SkinnedMeshRenderer>(r => r.sharedMaterial = new Material("Lino_Cara"));
        face.Add<UV_Texture>(u => { u.ReferenceObject = expression; u.ExpresionsCoord = new[] { Vector2.zero, new Vector2(0.25f, 0), new Vector2(0.5f, 0), new Vector2(0.75f, 0) }; });

        // Each extras page sizes its text with its layout group once, then turns it off.
        foreach (Text page in canvas.Find("Extras_Menu/Extra_Text_List").GetComponentsInChildren<Text>(true))
            page.gameObject.Add<TextAutoSize>();
    }

    /// <summary>The main menu's entries: hovering colours and outlines their text.</summary>
    static partial void MenusEffects(GameObject menuUI)
    {
        foreach (Button b in menuUI.transform.Find("Main_Menu").GetComponentsInChildren<Button>(true))
        {
            Transform label = b.transform.Find("Text");
            if (!label) continue;
            TextEffect effect = label.gameObject.Add<TextEffect>(e => { e.normal_color = Color.white; e.selected_color = new Color(1f, 0.8f, 0.2f); });
            Outline outline = label.gameObject.Add<Outline>(o => o.enabled = false);
            PointerHover hover = b.gameObject.Add<PointerHover>();
            hover.onEnter.AddPersistentListener(effect, "ChangeColor", true);
            hover.onEnter.AddPersistentListener(outline, "set_enabled", true);
            hover.onExit.AddPersistentListener(effect, "ChangeColor", false);
            hover.onExit.AddPersistentListener(outline, "set_enabled", false);
        }
    }

    static partial void BohioEffects(GameObject scene)
    {
        GameObject hearth = Go("Fogon", scene.transform);
        hearth.transform.position = new Vector3(-4, 0, 24);
        Light light = Go("Fire_Light", hearth.transform).Add<Light>();
        hearth.Add<FireLightScript>(f => f.fireLight = light);

        // The river: an object the player can look at, its water scrolling; the current sets its flow by name.
        GameObject river = Go("Rio", scene.transform, true, "Obj");
        river.transform.position = new Vector3(22, 0, 26);
        river.Add<MeshRenderer>(r => r.sharedMaterial = new Material("Agua"));
        river.Add<BoxCollider>(b => b.size = new Vector3(4, 0.2f, 8));
        river.Add<Objects>(o => { o.nombre = new[] { "Río", "River", "" }; o.Informacion = new[] { "El agua no corre.", "The water is still.", "" }; });
        river.Add<rioCorriente>();
        Go("Corriente", scene.transform).Add<SetSpeedRiver>(s =>
        {
            s.nameObject = new[] { "Río", "River" };
            s.Informacion = new[] { "El río corre otra vez.", "The river flows again.", "" };
            s.mensajeNegativo = new[] { "No puedo cogerlo.", "I can't take it.", "" };
            s.mensajeNegativo1 = new[] { "El agua corre.", "The water flows.", "" };
        });

        GameObject view = Go("CamaraLino", scene.transform);
        view.transform.position = new Vector3(0, 6, 30);
        view.Add<Camera>(c => c.enabled = false);
        view.Add<StatePoint>();
        view.Add<Camera_LookAt>(c => c.player = Manager.SceneManager.Player);
    }
}
