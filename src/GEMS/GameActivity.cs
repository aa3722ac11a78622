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

    /**
     * \class GameActivity
     * \brief GameActivity event: something that is started once its CanStart_ listeners all agree.
     */
    [Serializable]
    public class GameActivity : GameEvent
    {
        public delegate bool Condition ();
        public delegate void Notice ();
        public GameActivity.Condition CanStart;
        public GameActivity.Notice OnStart;
        public GameActivity.Notice OnFailStart;

        //! Whether the activity has started.
        protected bool m_Active;

        //! The argument the activity was last started with.
        protected object m_Argument;

        /*!
         * \brief Constructor with a given name.
         * \param name Name.
         */
        public GameActivity (string name) : base (name)
        {
            InitFields ();
        }

        /*!
         * \brief Default condition: no objection.
         */
        protected static bool Allow () { return true; }

        /*!
         * \brief Default notice: nothing to do.
         */
        protected static void Empty () {}

        /*!
         * \brief Initialize fields and methods.
         */
        protected override void InitFields ()
        {
            // All three arrays and the prefix indices share one order.
            Type type = GetType();
            m_Fields = new FieldInfo[] { type.GetField ("CanStart"), type.GetField ("OnStart"), type.GetField ("OnFailStart") };
            this.StoreInvokerFieldNames ();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            MethodInfo allow = typeof (GameActivity).GetMethod ("Allow", flags);
            MethodInfo empty = typeof (GameActivity).GetMethod ("Empty", flags);
            m_DefaultMethods = new MethodInfo[] { allow, empty, empty };
            m_DelegateTypes = new Type[] { typeof (GameActivity.Condition), typeof (GameActivity.Notice), typeof (GameActivity.Notice) };
            Prefixes = new Dictionary <string, int> () { {"CanStart_", 0}, {"OnStart_", 1}, {"OnFailStart_", 2} };
            CanStart = new Condition (GameActivity.Allow);
            OnStart = new Notice (GameActivity.Empty);
            OnFailStart = new Notice (GameActivity.Empty);
        }

        /*!
         * \brief Register to event.
         * \param t Object to register.
         * \param m Method.
         * \param v Index.
         */
        public override void Register (System.Object t, string m, int v)
        {
            // v picks the field as well as the delegate type.
            FieldInfo field = m_Fields [v];
            field.SetValue (this, Delegate.Combine ((Delegate)field.GetValue (this),
                                                    Delegate.CreateDelegate (m_DelegateTypes [v], t, m)));
            Refresh ();
        }

        /*!
         * \brief Unregister from event.
         * \param t Object to unregister.
         */
        public override void Unregister (System.Object t)
        {
            foreach (FieldInfo field in m_Fields)
            {
                this.RemoveExternalMethodFromField (t, field);
            }
            Refresh ();
        }

        /*!
         * \brief Starts the activity unless it is already active. Every CanStart_ listener is asked and
         * all must answer true; then the OnStart_ listeners are called. Otherwise the OnFailStart_
         * listeners are called.
         * \return Returns true if the activity started.
         */
        public bool TryStart (bool askCanStart)
        {
            if (m_Active)
            {
                return false;
            }

            bool can_start = true;

            foreach (GameActivity.Condition condition in CanStart.GetInvocationList ())
            {
                // Every listener is asked, even after one has refused.
                can_start &= condition ();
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
