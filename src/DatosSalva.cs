/*
 * Collects one scene's saved state in a serializable object. Dictionaries keyed by object name
 * hold integer states, float-array positions, bool-array block states and conversation records.
 * Beside them sit the active camera name, a block name and the player position. Each add method
 * overwrites any entry with the same key, so the last call for a name wins. LocationRelease only
 * changes names that are already present.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class DatosSalva {

    public string camaraActiva;
    public Dictionary<string, int> objsScene;
    public Dictionary<string, float[]> objsRecicle;
    public Dictionary<string, bool[]> bloks;
    public Dictionary<string, DatosConversacion> convers;
    public float[] posCharacter;
    public string blockLevelToLoad;
   
    public DatosSalva()
    {
        /*Datos Posiciones Elementos por nivel(creditos Vacion,...)*/
        objsScene = new Dictionary<string, int>();
        /*Datos Bloker*/
        bloks = new Dictionary<string, bool[]>();
        /*Diccionefrio de ObjetosRecicladores*/
        objsRecicle = new Dictionary<string, float[]>();
        /*Diccionario Conversiones*/
        convers = new Dictionary<string, DatosConversacion>();
        // Three slots for x, y and z, filled by setPosCharacter. camaraActiva and blockLevelToLoad
        // get no value here and stay null until their setters run.
        posCharacter = new float[3];
    }

    ~DatosSalva()
    {
        objsScene.Clear();
        objsRecicle.Clear();
        bloks.Clear();
        camaraActiva = string.Empty;
    }

    public void addNewObject(string pNombre, int pEstado)
    {
        // Removing and then adding gives the same result as assigning through the indexer. For
        // example, addNewObject("a", 1) followed by addNewObject("a", 2) leaves 2.
        bool contain = objsScene.ContainsKey(pNombre);
        if(contain) //si ya existe el 
        {
            objsScene.Remove(pNombre);
            objsScene.Add(pNombre, pEstado);
        }
        else//Si no lo contiene
            objsScene.Add(pNombre, pEstado);
    }

    public void addNewObjectRecicle(string pNombre, float[] pPosition)
    {
        bool contain = objsRecicle.ContainsKey(pNombre);
        if (contain) //si ya existe el 
        {
            objsRecicle.Remove(pNombre);
            // The caller's array is stored itself, not a copy, so later writes to that array
            // change the saved position.
            objsRecicle.Add(pNombre, pPosition);
        }
        else//Si no lo contiene
            objsRecicle.Add(pNombre, pPosition);
    }

    public void addNewBlock(string pNombre, bool[] pEstado)
    {
        bool contain = bloks.ContainsKey(pNombre);
        if (contain) //si ya existe el 
        {
            bloks.Remove(pNombre);
            bloks.Add(pNombre, pEstado);
        }
        else//Si no lo contiene
            bloks.Add(pNombre, pEstado);
    }

    public void addNewConver(string pNombre, DatosConversacion pNodo)
    {
        bool contain = convers.ContainsKey(pNombre);
        if (contain) //si ya existe el 
        {
            convers.Remove(pNombre);
            convers.Add(pNombre, pNodo);
        }
        else//Si no lo contiene
            convers.Add(pNombre, pNodo);
    }

    public void setCameraAct(string nameC)
    {
        camaraActiva = nameC;
    }

    public void setBlockLevelToLoad(string nameB)
    {
        blockLevelToLoad = nameB;
    }

    public void setPosCharacter(Vector3 pos)
    {
        posCharacter[0] = pos.x;
        posCharacter[1] = pos.y;
        posCharacter[2] = pos.z;
    }

    public void LocationRelease(string namePlaces, bool[] valor)
    {
        // Names not already in bloks are ignored; addNewBlock would insert them.
        if (bloks.ContainsKey(namePlaces))
        {
            bloks.Remove(namePlaces);
            bloks.Add(namePlaces, valor);
        }
    }
}
