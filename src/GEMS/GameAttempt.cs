using System.Reflection;
using System;
using System.Collections.Generic;

namespace GEMS
{
    /// <summary>
    /// GameAttempt event: asks its listeners to do something and answers whether it was done.
    /// </summary>
    [Serializable]
    public class GameAttempt : GameEvent
    {
        public delegate bool Attempt ();
        public GameAttempt.Attempt Try;

        /// <summary>
        /// Constructor with a given name.
        /// </summary>
        /// <param name="name">Name.</param>
        public GameAttempt (string name) : base (name)
        {
            InitFields ();
        }

        /// <summary>
        /// Default Try: nobody did it.
        /// </summary>
        protected static bool Fail () { return false; }

        /// <summary>
        /// Initialize fields and methods.
        /// </summary>
        protected override void InitFields ()
        {
            m_Fields = new FieldInfo[] { GetType().GetField ("Try") };
            this.StoreInvokerFieldNames ();
            m_DefaultMethods = new MethodInfo[] { typeof (GameAttempt).GetMethod ("Fail", BindingFlags.NonPublic | BindingFlags.Static) };
            m_DelegateTypes = new Type[] { typeof (GameAttempt.Attempt) };
            Prefixes = new Dictionary <string, int> () { {"OnAttempt_", 0} };
            // Fail stays first in the list, so once a listener is registered Try answers what the
            // last registered listener answers.
            Try = new Attempt (GameAttempt.Fail);
        }

        /// <summary>
        /// Register to event.
        /// </summary>
        /// <param name="t">Object to register.</param>
        /// <param name="m">Method.</param>
        /// <param name="v">Index.</param>
        public override void Register (System.Object t, string m, int v)
        {
            // Binding by name also finds private instance methods, including ones declared in a
            // base class of t.
            Try += (GameAttempt.Attempt)Delegate.CreateDelegate (m_DelegateTypes[v], t, m);
            Refresh ();
        }

        /// <summary>
        /// Unregister from event.
        /// </summary>
        /// <param name="t">Object to unregister.</param>
        public override void Unregister (System.Object t)
        {
            this.RemoveExternalMethodFromField (t, this.m_Fields [0]);
            Refresh ();
        }
    }

    /// <summary>
    /// GameAttempt event whose listeners take an argument.
    /// </summary>
    [Serializable]
    public class GameAttempt<V> : GameEvent
    {
        public delegate bool Attempt (V value);
        public GameAttempt<V>.Attempt Try;

        /// <summary>
        /// Constructor with a given name.
        /// </summary>
        /// <param name="name">Name.</param>
        public GameAttempt (string name) : base (name)
        {
            InitFields ();
        }

        /// <summary>
        /// Default Try: nobody did it.
        /// </summary>
        protected static bool Fail (V value) { return false; }

        /// <summary>
        /// Initialize fields and methods.
        /// </summary>
        protected override void InitFields ()
        {
            m_Fields = new FieldInfo[] { GetType().GetField ("Try") };
            this.StoreInvokerFieldNames ();
            m_DefaultMethods = new MethodInfo[] { typeof (GameAttempt<V>).GetMethod ("Fail", BindingFlags.NonPublic | BindingFlags.Static) };
            m_DelegateTypes = new Type[] { typeof (GameAttempt<V>.Attempt) };
            Prefixes = new Dictionary <string, int> () { {"OnAttempt_", 0} };
            Try = new Attempt (GameAttempt<V>.Fail);
        }

        /// <summary>
        /// Register to event.
        /// </summary>
        /// <param name="t">Object to register.</param>
        /// <param name="m">Method.</param>
        /// <param name="v">Index.</param>
        public override void Register (System.Object t, string m, int v)
        {
            Try += (GameAttempt<V>.Attempt)Delegate.CreateDelegate (m_DelegateTypes[v], t, m);
            Refresh ();
        }

        /// <summary>
        /// Unregister from event.
        /// </summary>
        /// <param name="t">Object to unregister.</param>
        public override void Unregister (System.Object t)
        {
            this.RemoveExternalMethodFromField (t, this.m_Fields [0]);
            Refresh ();
        }
    }
}
