using UnityEngine;

namespace GEMS
{
    /**
     * \class GameEventListener
     * \brief Class describing the abstract class of all the scripts that are waiting for some events from the \ref GameEventHandler.
     */
    public class GameEventListener : MonoBehaviour
    {

        protected GameEventHandler m_GEHandler;

        /// <summary>
        /// The first non-null GameEventHandler.Instance is cached. Instance stays null until some
        /// handler's Awake has run.
        /// </summary>
        public GameEventHandler GEHandler
        {
            get
            {
                if (m_GEHandler == null)
                {
                    m_GEHandler = GameEventHandler.Instance;
                }

                return m_GEHandler;
            }
        }

        private void Awake()
        {
        }

        /**
         * \brief Function that registers the script as a listener.
         */
        protected virtual void OnEnable()
        {
            // If no handler exists yet, this script is not registered and is never queued.
            if (GEHandler != null)
            {
                GEHandler.Register(this);
            }
        }

        /**
         * \brief Function that unregisters the script as a listener.
         */
        protected virtual void OnDisable()
        {
            if (GEHandler != null)
            {
                // Removes every subscription whose delegate target is this script.
                GEHandler.Unregister(this);
            }
        }
    }
}
