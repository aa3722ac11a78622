using System;
using System.Collections.Generic;
using System.Reflection;

namespace GEMS
{
    /**
     * \class GameActivity
     * \brief Class describing some type of activity that might be played during the game.
     */
    public class GameActivity<V> : GameActivity
    {
        public GameActivity(string name)
            : base(name)
        {
        }

        /*!
     * \brief Starts the GameActivity.  If the GameActivity is already active, it won't start again.
     * \param argument value that needs to be passed to the objects registered to the OnStartConsume
     * \return Returns true if the activity started.
     */

        public bool TryStart<T>(T argument)
        {
            // An activity that is already running keeps the argument it started with, because the
            // early return comes before the overwrite.
            if (m_Active)
            {
                return false;
            }

            m_Argument = argument;

            return base.TryStart(true);
        }
    }

    /// <summary>
    /// GameActivity event: something that is started once its CanStart_ listeners all agree.
    /// </summary>
    [System.Serializable]
    public class GameActivity : GameEvent
    {
        public delegate bool Condition ();
        public delegate void Notice ();
        public GameActivity.Condition CanStart;
        public GameActivity.Condition CanStop;
        public GameActivity.Notice OnStart;
        public GameActivity.Notice OnStop;
        public GameActivity.Notice OnFailStart;
        public GameActivity.Notice OnFailStop;

        //! Whether the activity has started.
        protected bool m_Active;

        //! The argument the activity was last started with.
        protected object m_Argument;

        /// <summary>
        /// Constructor with a given name.
        /// </summary>
        /// <param name="name">Name.</param>
        public GameActivity (string name) : base (name)
        {
            InitFields ();
        }

        /// <summary>
        /// Default condition: no objection.
        /// </summary>
        protected static bool Allow () { return true; }

        /// <summary>
        /// Default notice: nothing to do.
        /// </summary>
        protected static void Empty () {}

        /// <summary>
        /// Initialize fields and methods.
        /// </summary>
        protected override void InitFields ()
        {
            // All four arrays and the prefix indices share one order.
            Type type = GetType();
            m_Fields = new FieldInfo[] { type.GetField ("CanStart"), type.GetField ("CanStop"),
                                                           type.GetField ("OnStart"), type.GetField ("OnStop"),
                                                           type.GetField ("OnFailStart"), type.GetField ("OnFailStop") };
            this.StoreInvokerFieldNames ();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            MethodInfo allow = typeof (GameActivity).GetMethod ("Allow", flags);
            MethodInfo empty = typeof (GameActivity).GetMethod ("Empty", flags);
            m_DefaultMethods = new MethodInfo[] { allow, allow, empty, empty, empty, empty };
            m_DelegateTypes = new Type[] { typeof (GameActivity.Condition), typeof (GameActivity.Condition),
                                                  typeof (GameActivity.Notice), typeof (GameActivity.Notice),
                                                  typeof (GameActivity.Notice), typeof (GameActivity.Notice) };
            Prefixes = new Dictionary <string, int> () {
                {"CanStart_", 0}, {"CanStop_", 1}, {"OnStart_", 2}, {"OnStop_", 3}, {"OnFailStart_", 4}, {"OnFailStop_", 5} };
            CanStart = new Condition (GameActivity.Allow);
            CanStop = new Condition (GameActivity.Allow);
            OnStart = new Notice (GameActivity.Empty);
            OnStop = new Notice (GameActivity.Empty);
            OnFailStart = new Notice (GameActivity.Empty);
            OnFailStop = new Notice (GameActivity.Empty);
        }

        /// <summary>
        /// Register to event.
        /// </summary>
        /// <param name="t">Object to register.</param>
        /// <param name="m">Method.</param>
        /// <param name="v">Index.</param>
        public override void Register (System.Object t, string m, int v)
        {
            // v picks the field as well as the delegate type.
            FieldInfo field = m_Fields [v];
            field.SetValue (this, Delegate.Combine ((Delegate)field.GetValue (this),
                                                           Delegate.CreateDelegate (m_DelegateTypes [v], t, m)));
            Refresh ();
        }

        /// <summary>
        /// Unregister from event.
        /// </summary>
        /// <param name="t">Object to unregister.</param>
        public override void Unregister (System.Object t)
        {
            foreach (FieldInfo field in m_Fields)
            {
                this.RemoveExternalMethodFromField (t, field);
            }
            Refresh ();
        }

        /// <summary>
        /// Starts the activity unless it is already active. Every CanStart_ listener is asked and
        /// all must answer true; then the OnStart_ listeners are called. Otherwise the
        /// OnFailStart_ listeners are called.
        /// </summary>
        /// <returns>True if the activity started.</returns>
        /// <param name="askCanStart">When false the CanStart_ listeners are not asked.</param>
        public bool TryStart (bool askCanStart)
        {
            if (m_Active)
            {
                return false;
            }

            bool can_start = true;

            if (askCanStart)
            {
                foreach (GameActivity.Condition condition in CanStart.GetInvocationList ())
                {
                    // Every listener is asked, even after one has refused.
                    can_start &= condition ();
                }
            }

            if (!can_start)
            {
                OnFailStart ();
                return false;
            }

            m_Active = true;
            OnStart ();
            return true;
        }
    }
}
