/*
 * Stores event descriptions as an asset, in four lists by kind;
 * GameEventHandler.CreateDataBaseEvent adds a blank entry to the list matching the given event
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GEMS
{
    [System.Serializable]
    public class EventsDataBase : ScriptableObject
    {
        [System.Serializable]
        public class Event
        {
            public string Name;
            /// <summary>
            /// Types are kept as Type.ToString names; the void default means no argument.
            /// </summary>
            public string ArgumentType = typeof(void).ToString();
            public string ReturnType = typeof(void).ToString();
        }


        [Header("Game Activity Events")]
        public List<Event> activityEvents = new List<Event>();

        [Header("Game Message Events")]
        public List<Event> messageEvents = new List<Event>();

        [Header("Game Attempt Events")]
        public List<Event> attemptEvents = new List<Event>();

        /// <summary>
        /// Receives any type that CreateDataBaseEvent matches to no other list.
        /// </summary>
        [Header("Game Value Events")]
        public List<Event> valueEvents = new List<Event>();
    }
}
