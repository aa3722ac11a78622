using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GEMS
{
    /**
     * \class GameEventHandler
     * \brief Class describing the controller which calls the game events.
     */
    public class GameEventHandler : MonoBehaviour
    {
        /**
         * \class ScriptMethods
         * \brief This class describes the methods that defines a "script type" which are listenner to \ref GameEvent.
         */
        protected class ScriptMethods
        {
            public List<MethodInfo> Events = new List<MethodInfo>();
            private List<string> Prefixs;

            public ScriptMethods(Type type, List<string> prefixs)
            {
                Prefixs = prefixs;

                Events = GetMethods(type);
            }

            //! This method gets all the useful function from the type given.
            protected List<MethodInfo> GetMethods(Type type)
            {
                List<MethodInfo> methods = new List<MethodInfo>();

                List<string> loggedNames = new List<string>();

                while (type != null)
                {
                    // These flags return public inherited methods but not private ones declared in
                    // base classes, so the loop walks each BaseType in turn.
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
                    {
                        // Names containing ">m__" are never treated as listeners, even if they
                        // contain a supported prefix.
                        if (m.Name.Contains(">m__"))
                        {
                            continue;
                        }

                        // Only the first method seen with a given name is kept. Since the most
                        // derived type is scanned first, an override wins over its base version,
                        // and later overloads are dropped.
                        if (loggedNames.Contains(m.Name))
                        {
                            continue;
                        }


                        //Does it even uses a prefix ?

                        bool usesPrefix = false;

                        foreach (string prefix in Prefixs)
                        {
                            // This is a substring test anywhere in the name. The exact
                            // "<prefix><EventName>" match happens later through the handler's
                            // event dictionary.
                            if (m.Name.Contains(prefix))
                            {
                                usesPrefix = true;
                                break;
                            }
                        }

                        if (!usesPrefix)
                        {
                            continue;
                        }

                        methods.Add(m);

                        loggedNames.Add(m.Name);
                    }

                    type = type.BaseType;
                }

                return methods;
            }
        }

        //! the dataBase wich contains all the events 
        public EventsDataBase mGameEventDataBase;

        public bool SaveEventsToCode = false;

        public static GameEventHandler Instance = null;

        /// <summary>
        /// Static cache shared by every handler and keyed by concrete type. The prefixes are read
        /// only when a type is first seen, so later edits to m_SupportedPrefixes do not affect
        /// types already cached.
        /// </summary>
        protected static Dictionary<Type, ScriptMethods> m_StoredScriptTypes = new Dictionary<Type, ScriptMethods>();

        //! A private bool that determine if the Event Handler as been initialized
        protected bool m_Initialized = false;

        //! The dictionary of every event that has been stored in the event handler. Key : name of the event - Value : The GameEvent.
        protected Dictionary<string, GameEvent> m_HandlerEvents = new Dictionary<string, GameEvent>();

        //! The list of the object registered but not yet saved
        protected List<object> m_PendingRegistrants = new List<object>();

        //! The list of supported prefixs
        public List<string> m_SupportedPrefixes = new List<string>() {
     											"OnMessage_",
		                                        "CanStart_",
		                                        "CanStop_",
		                                        "OnStart_",
		                                        "OnStop_",
		                                        "OnAttempt_",
		                                        "get_OnValue_",
		                                        "set_OnValue_",
                                                "OnFailStart_",
                                                "OnFailStop_",
	                                   		};

        //! A game attempt
        public GameAttempt<int> ExecuteHito;

        //! A stop interaction
        public GameAttempt StopInteraction;

        //! a play interaction
        public GameAttempt PlayInteraction;

        //! A mission completion
        public GameAttempt<int> CompleteMission;

        //! Add a mission
        public GameAttempt<int> AddMission;

        protected virtual void Awake()
        {
            Instance = this;

            //Look at the amount of registrants

            for (int i = m_PendingRegistrants.Count - 1; i > -1; i--)
            {
                Register(m_PendingRegistrants[i]);

                m_PendingRegistrants.Remove(m_PendingRegistrants[i]);
            }
        }


        /**
       * \brief Function that allows you to create a GameEvent in the event handler thanks to the inspector.
       * \parameter Type, the "class" of the event wanted.
       * concrete example : if someone wants to create a new game activity from the inspector,
       * the type passed to the function will be GameActivity.
       * \return a boolean which represent the success of the creation of the event.
       */
        public bool CreateDataBaseEvent(Type type)
        {
            // Every catalogue entry has the same shape, so only the list it lands in depends on
            // the requested type.
            object new_event = null;

            try
            {
                new_event = Activator.CreateInstance(typeof(EventsDataBase.Event));
            }
            catch (ArgumentNullException)
            {
                Debug.LogError("Error: (" + this + ") does not support the type of '" + name + "' in '");
                return false;
            }
            catch (ArgumentException)
            {
                Debug.LogError("Error: (" + this + ") does not support the type of '" + name + "' in '");
                return false;
            }
            catch (NotSupportedException)
            {
                Debug.LogError("Error: (" + this + ") does not support the type of '" + name + "' in '");
                return false;
            }
            catch (TargetInvocationException)
            {
                Debug.LogError("Error: (" + this + ") does not support the type of '" + name + "' in '");
                return false;
            }

            if (new_event == null)
            {
                return false;
            }

            if (type == typeof(GameActivity))
            {
                mGameEventDataBase.activityEvents.Add((EventsDataBase.Event)new_event);
            }
            else if (type == typeof(GameMessage))
            {
                mGameEventDataBase.messageEvents.Add((EventsDataBase.Event)new_event);
            }
            else if (type == typeof(GameAttempt))
            {
                mGameEventDataBase.attemptEvents.Add((EventsDataBase.Event)new_event);
            }
            else
            {
                mGameEventDataBase.valueEvents.Add((EventsDataBase.Event)new_event);
            }

            return true;
        }



        /**
         * \brief Function that creates the game events of the handler and stores them by prefixed name.
         */
        public void StoreHandlerEvents()
        {
            object new_event = null;

            List<FieldInfo> type_fields = GetFields();
            if (type_fields == null || type_fields.Count == 0)
            {
                return;
            }

            foreach (FieldInfo field in type_fields)
            {
                try
                {
                    // Each event type must have a constructor that takes the field name as a
                    // string. Types without one are logged and skipped.
                    new_event = Activator.CreateInstance(field.FieldType, new object[] { field.Name });
                }
                catch
                {
                    Debug.LogError("Error: (" + this + ") does not support the type of '" + field.Name
                                        + "' in '" + field.DeclaringType + "'.");
                    continue;
                }

                if (new_event == null)
                {
                    continue;
                }

                // The field and the dictionary entries refer to the same event object.
                field.SetValue(this, new_event);

                // One key is made per prefix the event exposes. For example, a field
                // "PlayInteraction" with prefix "OnStart_" gives the key
                // "OnStart_PlayInteraction". If two keys collide, the first one added wins.
                foreach (string event_prefix in ((GameEvent)new_event).Prefixes.Keys)
                {
                    if (!m_HandlerEvents.ContainsKey(event_prefix + field.Name))
                    {
                        m_HandlerEvents.Add(event_prefix + field.Name, (GameEvent)new_event);
                    }
                }
            }
        }

        /**
         * \brief Function that returns the event which the GameEventHandler has.
         * \return The field info.
         */
        public List<FieldInfo> GetFields()
        {
            List<FieldInfo> FinalFieldList = new List<FieldInfo>();

            Type type = GetType();

            FieldInfo[] type_fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

            foreach (FieldInfo field in type_fields)
            {
                // Matching is done on the type-name text, so generic forms such as
                // "GEMS.GameAttempt`1[System.Int32]" match too, as does any type whose name
                // contains one of these words.
                if (field.FieldType.ToString().Contains("GameActivity") || field.FieldType.ToString().Contains("GameMessage")
                                    || field.FieldType.ToString().Contains("GameAttempt") || field.FieldType.ToString().Contains("GameValue"))
                {
                    FinalFieldList.Add(field);
                }
            }

            if (FinalFieldList == null || FinalFieldList.Count == 0)
            {
                Debug.LogWarning("Warning: (" + this + ") Found no fields to store as events.");
            }

            return FinalFieldList;
        }

        /**
         * \brief Function that returns a string which dumps all the useful information about the game event handler.
         * like: the supported prefixes.
         */
        public string DumpEventHandlerList()
        {
            string dump = "Game Event Handler supported prefixes : \n\n";

            foreach (string prefix in m_SupportedPrefixes)
            {
                // This leaves a trailing ", " after the last prefix.
                dump = dump + prefix + ", ";
            }

            return dump + "\n\n All the function in the form: \n\n <prefixe><EventName>\n\n will be use like callback\n";
        }

        /**
         * \brief Function that register a script that might want to be executed by GEM's functions.
         * \param Object, is the object that has to be registered.
         */
        public void Register(object target)
        {
            if (target == null)
            {
                Debug.LogError("Error: (" + this + ") Target object was null.");
                return;
            }

            // Before OnEnable has built the event dictionary, targets are queued instead of being
            // bound.
            if (!m_Initialized)
            {
                m_PendingRegistrants.Add(target);
                return;
            }

            ScriptMethods script_methods = GetScriptMethods(target);

            if (script_methods == null)
            {
                Debug.LogError("Error: (" + this + ") could not get script methods for '" + target + "'.");
                return;
            }

            foreach (MethodInfo method in script_methods.Events)
            {
                GameEvent game_event;

                // Only methods whose full name equals a stored "<prefix><field name>" key are
                // bound. Any other prefixed method is ignored.
                if (!m_HandlerEvents.TryGetValue(method.Name, out game_event))
                {
                    continue;
                }

                int prefix_index;
                // The search starts at index 4 so it skips the underscore in "get_" and "set_".
                // For "get_OnValue_Score", the underscore found is at 11, giving "get_OnValue_";
                // for "OnStart_X" the underscore is at 7, giving "OnStart_". If the prefix is not
                // found, prefix_index stays 0.
                game_event.Prefixes.TryGetValue(method.Name.Substring(0, method.Name.IndexOf('_', 4) + 1),
                                                out prefix_index);

                if (!CompareMethodSignatures(method, game_event.GetParameterType(prefix_index), game_event.GetReturnType(prefix_index)))
                {
                    continue;
                }

                // Binding happens only after the signature check passes, so a mismatched method is
                // logged and left unsubscribed.
                game_event.Register(target, method.Name, prefix_index);
            }
        }

        /**
         * \brief Function that unregister a script that use to be executed by GEM's functions.
         * \param Object, is the object that has to be unregistered.
         */
        public void Unregister(object target)
        {
            if (target == null)
            {
                Debug.LogError("Error: (" + this + ") Target object was null.");
                return;
            }

            foreach (GameEvent handler_event in m_HandlerEvents.Values)
            {
                if (handler_event == null)
                {
                    continue;
                }

                // Each name is looked up as a public field on the event object, and that field's
                // delegate list is scanned for subscriptions owned by the target.
                foreach (string event_name in handler_event.InvokerFieldNames)
                {
                    var invoker_type = handler_event.GetType();

                    var field = invoker_type.GetField(event_name);
                    if (field == null)
                    {
                        continue;
                    }

                    var value = field.GetValue(handler_event);
                    if (value == null)
                    {
                        continue;
                    }


                    var del = (Delegate)value;
                    if (del == null)
                    {
                        continue;
                    }

                    foreach (Delegate sub in del.GetInvocationList())
                    {

                        if (sub.Target != target)
                        {
                            continue;
                        }

                        // This runs once for every matching delegate entry, not once per event.
                        handler_event.Unregister(target);
                    }
                }
            }
        }

        /**
         * \brief Function that compares two function signatures, return value and parameter value needs to be the same.
         */
        protected bool CompareMethodSignatures(MethodInfo scriptMethod, Type handlerParameterType, Type handlerReturnType)
        {
            //Check the return type.
            if (scriptMethod.ReturnType != handlerReturnType)
            {
                Debug.LogError("Error: (" + scriptMethod.DeclaringType + ") Return type () is not valid for '" + scriptMethod.Name
                    + "'. Return type declared in event handler was: ().");

                return false;
            }

            //Check the parameter type.

            if (scriptMethod.GetParameters().Length == 1)
            {
                if (scriptMethod.GetParameters()[0].ParameterType != handlerParameterType)
                {
                    Debug.LogError("Error: (" + scriptMethod.DeclaringType + ") Parameter type () is not valid for '" + scriptMethod.Name
                        + "'. Parameter type declared in event handler was: ().");

                    return false;
                }
            }
            else if (scriptMethod.GetParameters().Length == 0)
            {
                if (handlerParameterType != typeof(void))
                {
                    Debug.LogError("Error: (" + scriptMethod.DeclaringType + ") Can't register method '" + scriptMethod.Name
                        + "' with 0 parameters. Expected: 1 parameter of type ().");

                    return false;
                }
            }
            else if (scriptMethod.GetParameters().Length > 1)
            {
                Debug.LogError("Error: (" + scriptMethod.DeclaringType + ") Can't register method '" + scriptMethod.Name
                    + "' with " + (scriptMethod.GetParameters()).Length +
                    " parameters. Max parameter count: 1 of type ().");

                return false;
            }

            return true;
        }

        /**
         * \brief Function that returns the listener methods of the script's type, cached per type.
         */
        protected ScriptMethods GetScriptMethods(object target)
        {
            ScriptMethods stored_method_type;
            if (!m_StoredScriptTypes.TryGetValue(target.GetType(), out stored_method_type))
            {
                // Building a ScriptMethods reflects over the whole type hierarchy, so it is done
                // only once per concrete type.
                stored_method_type = new ScriptMethods(target.GetType(), m_SupportedPrefixes);
                m_StoredScriptTypes.Add(target.GetType(), stored_method_type);
            }

            return stored_method_type;
        }

        /**
         * \brief What happens when the monobehaviour is activated.
         */
        protected virtual void OnEnable()
        {
            // The events must exist and be keyed before m_Initialized is set, because Register
            // looks listeners up in m_HandlerEvents. Enabled again, the handler keeps the events
            // it made and the listeners bound to them.
            if (!m_Initialized)
            {
                StoreHandlerEvents();
            }

            m_Initialized = true;

            // Listeners queued before the events existed are bound now.
            for (int i = m_PendingRegistrants.Count - 1; i > -1; i--)
            {
                object pending = m_PendingRegistrants[i];
                m_PendingRegistrants.RemoveAt(i);
                Register(pending);
            }
        }

    }
}
