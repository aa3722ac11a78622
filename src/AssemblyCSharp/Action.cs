/*
 * Plain serializable record of one action's settings, with no methods of its own.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Action.
    /// </summary>
    [System.Serializable]
    public class Action
    {
        public Manager.typeAction type;
        /// <summary>
        /// Starts as two null entries.
        /// </summary>
        public string[] nameObject = new string[2];
        public bool findObjectLocalScene;
        public string nameSceneToLoadData;
        public int newState;
        public bool canInteraction;
    }
}
