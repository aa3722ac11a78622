// Part of a plain stand-in for the Unity engine (not Unity): the UI (canvas, events, graphics and controls).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call wired in the inspector: a method by name on an object (engine members too, such as Behaviour.enabled), with a fixed argument or the event's own.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public object[] arguments;

        public void Invoke(object[] eventArgs)
        {
            if (!target) return;
            object[] args = arguments.Length > 0 ? arguments : eventArgs;
            MethodInfo m = Engine.FindMethod(target.GetType(), method, args.Length) ?? target.GetType().GetMethod(method, args.Select(a => a?.GetType() ?? typeof(object)).ToArray());
            if (m == null && args.Length > 0) m = Engine.FindMethod(target.GetType(), method, (args = new object[0]).Length);
            if (m == null) { Debug.LogError("Method '" + method + "' not found on " + target); return; }
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>Inspector calls run first, then run-time listeners; RemoveAllListeners clears only the latter, and Instantiate copies only the former.</summary>
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        public void RemoveAllListeners() { runtime.Clear(); }

        /// <summary>What the inspector wires: target.methodName(arguments), or with the event's value if no argument is given and the method takes one.</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            persistent.Add(new PersistentCall { target = target, method = methodName, arguments = arguments ?? new object[] { null } });
        }

        internal IEnumerable<Delegate> Prepare(object[] eventArgs)
        {
            foreach (PersistentCall c in persistent.ToList()) c.Invoke(eventArgs);
            return runtime.ToList().Where(d => !(d.Target is Object o) || o);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void Invoke() { foreach (Delegate d in Prepare(new object[0]).ToList()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only the inspector calls run here. The listeners that Prepare returns are dropped, and
        /// this class has no AddListener, unlike Unity's UnityEvent&lt;T0&gt;.
        /// </summary>
        public void Invoke(T0 arg0) { Prepare(new object[] { arg0 }); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>Keeps the selected object; the enabled one is current.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        internal override void EngineEnable() { current = this; }
        internal override void EngineDisable() { if (current == this) current = null; }
    }

    public class PointerEventData
    {
        /// <summary>
        /// Only Left exists here. Unity's enum also has Right and Middle.
        /// </summary>
        public enum InputButton { Left }
        public InputButton button;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class MaskableGraphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
    }

    public class Text : MaskableGraphic
    {
        string content = string.Empty;
        public virtual string text { get { return content; } set { content = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Outline : UIBehaviour { }

    public class VerticalLayoutGroup : UIBehaviour { }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f)
                };
            }
        }
    }

    /// <summary>
    /// Selectable here has no interactable flag, so clicks on Button and Toggle depend only on
    /// IsActive. Unity also requires the control to be interactable.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        /// <summary>Makes this the EventSystem's selected object; without an EventSystem nothing is selected, as in Unity.</summary>
        public void Select() { if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive()) onClick.Invoke();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        internal void NotifyToggleOn(Toggle on) { foreach (Toggle t in toggles.ToList()) if (t != on) t.isOn = false; }
    }

    /// <summary>A click flips isOn; in a group, turning one on turns the others off and the last one on cannot go off.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        bool on;
        ToggleGroup groupField;
        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // There is no allowSwitchOff here, so every group behaves as Unity's does with
                // that flag false, which is its default.
                if (groupField != null && IsActive() && (on || !groupField.AnyTogglesOn()))
                {
                    on = true;
                    groupField.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group { get { return groupField; } set { SetGroup(value, true); } }

        void SetGroup(ToggleGroup g, bool keep)
        {
            ToggleGroup old = groupField;
            if (old != null) old.toggles.Remove(this);
            if (keep) groupField = g;
            if (g == null || !IsActive()) return;
            g.toggles.Add(this);
            if (g != old && on) g.NotifyToggleOn(this);
        }

        internal override void EngineEnable() { SetGroup(groupField, false); }
        internal override void EngineDisable() { SetGroup(null, false); }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive()) isOn = !isOn;
        }
    }

    /// <summary>value is kept within minValue..maxValue (rounded if wholeNumbers); a change fires onValueChanged.</summary>
    public class Slider : Selectable
    {
        float min, max = 1f, current;
        bool whole;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public bool wholeNumbers { get { return whole; } set { whole = value; this.value = current; } }

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (whole) v = (float)Math.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float current;

        public float value
        {
            get { return current; }
            // Unity's Scrollbar fires onValueChanged when the value changes. This one has no such
            // event.
            set { current = Mathf.Clamp01(value); }
        }
    }

    /// <summary>text shows in textComponent; a change fires onValueChanged, and leaving the field fires onEndEdit.</summary>
    public class InputField : Selectable
    {
        string content = string.Empty;
        public Text textComponent;
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? string.Empty;
                if (v == content) return;
                content = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>A player typing into the field: it is selected, the characters go in one at a time (the first replaces the old text, which Unity selects on focus), then the field is left.</summary>
        public void EnterText(string typed)
        {
            if (!IsActive()) return;
            Select();
            for (int i = 0; i < typed.Length; i++) text = (i == 0 ? string.Empty : text) + typed[i];
            if (EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null);
            onEndEdit.Invoke(text);
        }
    }
}
