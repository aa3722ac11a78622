/*
 * Holds one conversation's saved state in a serializable object. The constructor sizes the two
 * arrays from the counts it is given, and the add methods then fill those arrays from lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class DatosConversacion
{
    public int nodeConversation;
    public int[] misionesCumplidas;
    public string[] itemsGiven;
    public bool estadoMission;
    public bool cumplingMission;
    public bool needObjectToSpeak;

    public DatosConversacion(int pNodoConve,bool pCumplingMission, bool pneedObjectToSpeak, int pCantMissionCumpl, 
        int pCantItemsGiven, bool pEstadoMision)
    {
        nodeConversation = pNodoConve;
        cumplingMission = pCumplingMission;
        needObjectToSpeak = pneedObjectToSpeak;
        estadoMission = pEstadoMision;

        misionesCumplidas = new int[pCantMissionCumpl];
        itemsGiven = new string[pCantItemsGiven];
    }

    /// <summary>
    /// Copies the list in order from index 0. The list must not be longer than the count given to
    /// the constructor, or the write throws IndexOutOfRangeException. A shorter list leaves the
    /// trailing slots at 0.
    /// </summary>
    public void addMisiones(List<int> elem)
    {
        int pos = 0;
        foreach(int entero in elem)
        {
            misionesCumplidas[pos] = entero;
            pos++;
        }
    }

    /// <summary>
    /// Follows the same rules as addMisiones, except that unfilled slots stay null.
    /// </summary>
    public void addNameItemsGiven(List<string> elem)
    {
        int pos = 0;
        foreach (string elemento in elem)
        {
            itemsGiven[pos] = elemento;
            pos++;
        }

    }
}
