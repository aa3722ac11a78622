// The host's scene-making helpers: objects made as a loaded scene has them, with the serialized
// defaults Unity gives (empty lists, arrays and strings), art as named placeholders, and the
// animator controllers the scripts wait on as plain state data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's stand-in for Unity's EventTrigger on pointer click: the scene wires it like a button.</summary>
class PointerClick : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData data) { onClick.Invoke(); }
}

static class Build
{
    public static GameObject Go(string name, Transform parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        Place(go, parent, active, tag);
        return go;
    }

    /// <summary>A UI object: its transform is a RectTransform, its place a point on the screen.</summary>
    public static GameObject Ui(string name, Transform parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        Place(go, parent, active, tag);
        return go;
    }

    static void Place(GameObject go, Transform parent, bool active, string tag)
    {
        if (parent) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
    }

    /// <summary>Adds a component with what Unity's serializer gives a fresh one: no null list, array or string, and nested serializable classes made.</summary>
    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        for (Type t = typeof(T); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, string.Empty);
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
            }
        init?.Invoke(c);
        return c;
    }

    public static Text Text(Transform parent, string name, string text, bool active = true)
    {
        return Ui(name, parent, active).Add<Text>(t => t.text = text);
    }

    /// <summary>A text in both languages, tagged "Texts" so the Manager switches it with the language.</summary>
    public static Text Label(Transform parent, string name, string spanish, string english, bool active = true)
    {
        GameObject go = Ui(name, parent, active, "Texts");
        Text t = go.Add<Text>(x => x.text = spanish);
        go.Add<Multi_Language>(m => { m.Spanish = spanish; m.English = english; });
        return t;
    }

    /// <summary>A button wired in the inspector way to a public method of a script.</summary>
    public static Button Button(Transform parent, string name, UnityEngine.Object target, string method, params object[] args)
    {
        GameObject go = Ui(name, parent);
        go.Add<Image>();
        Button b = go.Add<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, args);
        return b;
    }

    public static GameObject Menu(Transform parent, string name, int id, bool active = false)
    {
        GameObject go = Ui(name, parent, active);
        go.Add<Image>();
        go.Add<MenuID>(m => m.id = id);
        return go;
    }

    public static AudioClip Clip(string name, float length) { return new AudioClip(name, length); }

    public static Animator Animate(this GameObject go, RuntimeAnimatorController controller)
    {
        return go.Add<Animator>(a => a.runtimeAnimatorController = controller);
    }

    /// <summary>The inventory and tasks panels: "Show" slides them in, and they rest in Idle.</summary>
    public static RuntimeAnimatorController Panel()
    {
        return new RuntimeAnimatorController("Panel", "Idle")
            .Add("Idle", "Showing", -1, "Show")
            .Add("Showing", "Showed", 0.3f)
            .Add("Showing", "Hide", -1, "!Show")
            .Add("Showed", "Hide", -1, "!Show")
            .Add("Hide", "Idle", 0.3f);
    }

    /// <summary>A task row's pen: Write writes the row (Write, then Pen_Write_Task), Delete strikes it (Pen, then Deleted), Reset brings it back to Idle.</summary>
    public static RuntimeAnimatorController Pen()
    {
        return new RuntimeAnimatorController("Pen", "Idle")
            .Add("Idle", "Write", -1, "Write").Add("Write", "Pen_Write_Task", 1f)
            .Add("Idle", "Pen", -1, "Delete").Add("Pen", "Deleted", 1f)
            .Add("Pen_Write_Task", "Idle", -1, "Reset").Add("Deleted", "Idle", -1, "Reset");
    }

    /// <summary>A task row's strike line.</summary>
    public static RuntimeAnimatorController Strike()
    {
        return new RuntimeAnimatorController("Strike", "Idle").Add("Idle", "Deleted", 1f, "Delete");
    }

    /// <summary>The player: walk, trot and idle moves by trigger; take and refusal play and come back.</summary>
    public static RuntimeAnimatorController Player()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Lino", "Idle");
        foreach (string move in new[] { "Walk", "Run", "Troot", "Idle", "StartConversation", "EndConversation", "Give" })
            c.Add("", move, -1, move);
        c.Add("", "Take", -1, "Take").Add("Take", "Idle", 1f);
        c.Add("", "Negative", -1, "Negative").Add("Negative", "Idle", 1f);
        return c;
    }

    /// <summary>The credits roll: Show rolls them to Finished; without Show they go back to Credits_Idle.</summary>
    public static RuntimeAnimatorController Credits(float rollSeconds)
    {
        return new RuntimeAnimatorController("Credits", "Credits_Idle")
            .Add("Credits_Idle", "Credits", -1, "Show")
            .Add("Credits", "Finished", rollSeconds)
            .Add("Credits", "Credits_Idle", -1, "!Show")
            .Add("Finished", "Credits_Idle", -1, "!Show");
    }

    /// <summary>A notice that shows while "start" is on.</summary>
    public static RuntimeAnimatorController Notice()
    {
        return new RuntimeAnimatorController("Notice", "Hidden").Add("Hidden", "Shown", -1, "start").Add("Shown", "Hidden", -1, "!start");
    }
}
