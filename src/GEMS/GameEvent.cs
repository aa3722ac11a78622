using System.Reflection;
using System;
using System.Collections.Generic;

namespace GEMS
{
    /// <summary>
    /// Base of every game event. A subclass keeps its listeners in public delegate fields and
    /// describes them with parallel arrays: m_Fields[i] holds listeners whose signature is
    /// m_DelegateTypes[i] and whose default is m_DefaultMethods[i] (null when there is none).
    /// Prefixes maps each listener-name prefix to that index.
    /// </summary>
    [Serializable]
    public abstract class GameEvent
    {
        //! Listener-name prefix -> index into m_Fields, m_DefaultMethods and m_DelegateTypes.
        public Dictionary<string, int> Prefixes;

        //! Names of the delegate fields, looked up with GetType().GetField by the event handler.
        public List<string> InvokerFieldNames = new List<string>();

        //! The name given to the event (the handler's field name).
        protected string m_Name;

        //! The delegate fields holding the listeners.
        protected FieldInfo[] m_Fields;

        //! The default method of each field, or null.
        protected MethodInfo[] m_DefaultMethods;

        //! The delegate type of each field.
        protected Type[] m_DelegateTypes;

        /// <summary>
        /// Constructor with a given name.
        /// </summary>
        /// <param name="name">Name.</param>
        public GameEvent (string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// Initialize fields and methods.
        /// </summary>
        protected abstract void InitFields ();

        /// <summary>
        /// Register to event.
        /// </summary>
        /// <param name="t">Object to register.</param>
        /// <param name="m">Method.</param>
        /// <param name="v">Index.</param>
        public abstract void Register (System.Object t, string m, int v);

        /// <summary>
        /// Unregister from event.
        /// </summary>
        /// <param name="t">Object to unregister.</param>
        public abstract void Unregister (System.Object t);

        /// <summary>
        /// Stores the names of m_Fields in InvokerFieldNames.
        /// </summary>
        protected void StoreInvokerFieldNames ()
        {
            // A new list is made rather than the old one refilled: GameEventHandler.Unregister
            // enumerates InvokerFieldNames while calling Unregister, which ends in Refresh.
            List<string> names = new List<string> ();

            foreach (FieldInfo field in m_Fields)
            {
                names.Add (field.Name);
            }

            InvokerFieldNames = names;
        }

        /// <summary>
        /// Removes from the delegate held in field every invocation whose target is target.
        /// </summary>
        /// <param name="target">Object whose methods are removed.</param>
        /// <param name="field">One of m_Fields.</param>
        protected void RemoveExternalMethodFromField (System.Object target, FieldInfo field)
        {
            Delegate remaining = null;

            foreach (Delegate sub in ((Delegate)field.GetValue (this)).GetInvocationList ())
            {
                if (sub.Target != target)
                {
                    remaining = Delegate.Combine (remaining, sub);
                }
            }

            field.SetValue (this, remaining);
        }

        /// <summary>
        /// Brings the stored field names back in line with m_Fields after the listeners changed.
        /// </summary>
        protected void Refresh ()
        {
            StoreInvokerFieldNames ();
        }

        /// <summary>
        /// Parameter type of the listeners at the given index.
        /// </summary>
        /// <returns>The type of the first parameter, or typeof(void) when they take none.</returns>
        /// <param name="index">Index.</param>
        public Type GetParameterType (int index)
        {
            ParameterInfo[] parameters = m_DelegateTypes [index].GetMethod ("Invoke").GetParameters ();

            return parameters.Length == 0 ? typeof (void) : parameters [0].ParameterType;
        }

        /// <summary>
        /// Return type of the listeners at the given index.
        /// </summary>
        /// <returns>The return type.</returns>
        /// <param name="index">Index.</param>
        public Type GetReturnType (int index)
        {
            return m_DelegateTypes [index].GetMethod ("Invoke").ReturnType;
        }
    }
}
