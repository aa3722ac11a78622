// Part of a plain stand-in for the Unity engine (not Unity): the Animator and the controller data it
// runs, states and the parameter conditions that move between them. No pose is computed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

    public class AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode;
        public float threshold;
    }

    /// <summary>A move from a state ("" for any state) to another, when all conditions hold and, with exitTime, after that long in the state.</summary>
    public class AnimatorStateTransition
    {
        public string from;
        public string to;
        /// <summary>
        /// Unlike Unity, where exit time is a fraction of the state's length, exitTime here counts
        /// seconds spent in the state, and a negative value means the move has no exit time.
        /// </summary>
        public float exitTime = -1f;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "Idle";
        public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public RuntimeAnimatorController(string name, string defaultState) { this.name = name; this.defaultState = defaultState; }

        /// <summary>Adds a move; each condition is "Param" (bool or trigger true), "!Param", "Param>1", "Param<1", "Param=1" or "Param!=1".</summary>
        public RuntimeAnimatorController Add(string from, string to, float exitTime, params string[] conditions)
        {
            AnimatorStateTransition t = new AnimatorStateTransition { from = from, to = to, exitTime = exitTime };
            foreach (string c in conditions)
            {
                AnimatorCondition cond = new AnimatorCondition();
                string[] ops = { "!=", "=", ">", "<" };
                string op = ops.FirstOrDefault(o => c.Contains(o) && !c.StartsWith("!"));
                if (op == null)
                {
                    cond.mode = c.StartsWith("!") ? AnimatorConditionMode.IfNot : AnimatorConditionMode.If;
                    cond.parameter = c.TrimStart('!');
                }
                else
                {
                    string[] parts = c.Split(new[] { op }, System.StringSplitOptions.None);
                    cond.parameter = parts[0];
                    cond.threshold = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                    cond.mode = op == "!=" ? AnimatorConditionMode.NotEqual : op == "=" ? AnimatorConditionMode.Equals
                        : op == ">" ? AnimatorConditionMode.Greater : AnimatorConditionMode.Less;
                }
                t.conditions.Add(cond);
            }
            transitions.Add(t);
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public int shortNameHash { get { return Animator.StringToHash(stateName); } }
        public bool IsName(string name) { return name == stateName; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Parameters need no declaration, and bools, ints and floats share this one table, so any
        /// name can be set and read as any type. Unity logs a warning for a name the controller
        /// does not have.
        /// </summary>
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state;
        float stateTime;
        bool stopped;

        /// <summary>A stable 32-bit hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name ?? string.Empty) { h ^= ch; h *= 16777619; }
                return (int)h;
            }
        }

        string State { get { return state ?? runtimeAnimatorController?.defaultState ?? string.Empty; } }

        /// <summary>
        /// The layer index is ignored: every layer reports the single state, while Unity keeps one
        /// state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = State }; }

        public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; }
        public bool GetBool(string name) { return values.TryGetValue(name, out float v) && v != 0f; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public int GetInteger(string name) { return values.TryGetValue(name, out float v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out float v) ? v : 0f; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>Stops the state machine where it is, until the animator is enabled again.</summary>
        public void Stop() { stopped = true; }

        internal override void EngineEnable()
        {
            state = null;
            stateTime = 0f;
            stopped = false;
            values.Clear();
            triggers.Clear();
        }

        internal override void EngineUpdate()
        {
            if (stopped || runtimeAnimatorController == null) return;
            stateTime += Time.deltaTime;
            foreach (AnimatorStateTransition t in runtimeAnimatorController.transitions)
            {
                if (t.from != string.Empty && t.from != State || t.from == string.Empty && t.to == State) continue;
                if (t.exitTime >= 0f && stateTime < t.exitTime) continue;
                if (!t.conditions.All(Holds)) continue;
                foreach (AnimatorCondition c in t.conditions) triggers.Remove(c.parameter);
                // The state changes at once, with no blend time as a Unity transition would have,
                // and at most one move is taken per frame.
                state = t.to;
                stateTime = 0f;
                return;
            }
        }

        bool Holds(AnimatorCondition c)
        {
            float v = GetFloat(c.parameter);
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return triggers.Contains(c.parameter) || v != 0f;
                case AnimatorConditionMode.IfNot: return !triggers.Contains(c.parameter) && v == 0f;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return v == c.threshold;
                default: return v != c.threshold;
            }
        }
    }
}
