using System.Reflection;
using System;
using System.Collections.Generic;

namespace GEMS
{
    /// <summary>
    /// GameMessage event.
    /// </summary>
    [Serializable]
    public class GameMessage : GameEvent
    {
        public delegate void Sender ();
        public GameMessage.Sender Send;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameMessage () : base ("empty") 
        {
            InitFields ();
        }
        /// <summary>
        /// Constructor with a given name.
        /// </summary>
        /// <param name="name">Name.</param>
        public GameMessage (string name) : base (name) 
        {
            InitFields ();
        }
        
        /// <summary>
        /// Empty Send
        /// </summary>
        protected static void Empty () {}

        /// <summary>
        /// Initialize fields and methods.
        /// </summary>
        protected override void InitFields ()
        {
            // Only the public field named Send is tracked; index 0 here lines up with the default
            // method and delegate type below.
            m_Fields = new FieldInfo[] { GetType().GetField ("Send") } ;
            this.StoreInvokerFieldNames ();
            // GetMethod without binding flags finds only public members, so the protected Empty is
            // not matched here.
            m_DefaultMethods = new MethodInfo[] {  GetType().GetMethod ("Empty") };
            m_DelegateTypes = new Type[] { typeof (GameMessage.Sender) };
            Prefixes = new Dictionary <string, int> () { {"OnMessage_", 0} };
            // Starting from a no-op delegate means Send can be invoked before anyone registers
            // without a null check.
            Send = new Sender (GameMessage.Empty);
        }
        
        /// <summary>
        /// Register to event.
        /// </summary>
        /// <param name="t">Object to register.</param>
        /// <param name="m">Method.</param>
        /// <param name="v">Index.</param>
        public override void Register (System.Object t, string m, int v)
        {
            // The named method must match the parameterless Sender signature or CreateDelegate
            // throws; v must index m_DelegateTypes, and here only 0 is valid.
            Send += (GameMessage.Sender)Delegate.CreateDelegate (m_DelegateTypes[v], t, m);
            Refresh ();
        }
        
        /// <summary>
        /// Unregister from event.
        /// </summary>
        /// <param name="t">Object to unregister.</param>
        public override void Unregister (System.Object t)
        {
            // Removes every delegate on Send whose target is t, so all methods an object
            // registered go at once.
            this.RemoveExternalMethodFromField (t, this.m_Fields [0]);
            Refresh ();
        }
    }
}
