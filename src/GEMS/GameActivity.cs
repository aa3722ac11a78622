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
}
