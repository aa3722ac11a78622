using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Whole-game save: current level, camera and block, per-scene DatosSalva, missions, inventory,
/// milestones and map locations. Fixed array sizes: 8 missions, 12 completed, 20 inventory, 5 map
/// locations, 14 milestones.
/// </summary>
[System.Serializable]
class Salva
{
    /*
	 * idMissions
	 * 0 Rescatar a Lino
	 * 1 Heroe
	 * 2 Convencer a Albinson de que ayude a Katy a hacer la llave
	 * 3 Hacer una venda para Katy
	 * 4 Conseguir los 4 amuletos
	 * 5 Usar el Horno del Abuelo
	 * 6 Conseguir Medicamentos
     * 7 Hitos Desbloqueados
	 * Misiones Cumplidas
     * 
     * 0 - Rescate
     * 1 - Escape Arbol
     * 2 - Locuciones Katy
     * -----MAPA-------
     * 3 - Vendar
     * 4 - Entregar Llave
     * 5 - Conseguir Caldero
     * 6 - Escape Caldero
     * 7 - Buscar el Gallo
     * 8 - Honorar a los Ancestros
     * 9 - Locuciones Después Del Mapa
     * 10 - Seducir al Mago
     * 11 - Conseguir los Artefactos
     * -------------- FINAL
     * idHitosCompled
     * 0 - Inicio de la aventura.
     * 1 - Descubrir que el sapo es Lino.
     * 2 - Escapar del Árbol.
     * 3 - Romper el maleficio.
     * 4 - Mostrar respeto por la flora.
     * 5 - Dar la llave a Albinson.
     * 6 - Escapar del caldero.
     * 7 - Dejarse atrapar por El Gallo.
     * 8 - Respetar los ancestros.
     * 9 - Seducir al mago.
     * 10 - Conseguir los 4 artefactos.
     * 11 - Finalizar juego ganando.
     * 12 - Finalizar juego Teniendo Mision Activas.
     * 13 - Montar quien los Puede Montar
	 */


    //Estado Actual de Juego , indica en que momento esta el juego
    public int number;
    //Scene Solo si mandan a guardar en menu cuando le da a New Game debe poner la scene a New 
    public string currentLevel = string.Empty;
    //Camar Actual
    public string currentCamara = string.Empty;
    //Current Block
    public string currentBlock = string.Empty;   
    //Posicion del Player Inicial
    public float[] initPosCharacter;
    //Elementos Que han combinado.
    public Dictionary<string, int> itemConvinados;
    
    //Actions Future Scenes
    public string[] nameLocationActiveMap;
    //Scene Datas
    public Dictionary<string, DatosSalva> scenes;
    //Animations Future Scenes
    public Dictionary<string, int> scenesToLoadCinematics;
    //State Objects(Fix)
    public Dictionary<string, int> ChangeStatesObjects;
    //Active Mission Id 
    public int[] idMissions;
    //mission complete Id
    public int[] idMissionsCompleted;
    //Items In Inventory
    public string[] itemsInventory;
    //Hitos
    public int[] idHitosCompled;

    /// <summary>
    /// perfilActivo is private, so a serializer that reads only public fields skips it.
    /// </summary>
    private bool perfilActivo;
    
    public Salva()
    {
        scenes = new Dictionary<string, DatosSalva>();
        itemConvinados = new Dictionary<string, int>();
        /*Animaciones*/
        scenesToLoadCinematics = new Dictionary<string, int>();
        ChangeStatesObjects = new Dictionary<string, int>();
        /*misiones*/
        idMissions = new int[8];
        idMissionsCompleted = new int[12];
        itemsInventory = new string[20];
        nameLocationActiveMap = new string[5];
        initPosCharacter = new float[3];
        idHitosCompled = new int[14];


        // -1 marks an empty mission slot, so that id 0 stays usable as a real mission.
        for (int i = 0; i < 8; i++)
            idMissions[i] = -1;

        for (int i = 0; i < 12; i++)
            idMissionsCompleted[i] = -1;


        for (int i = 0; i < 20; i++)
            itemsInventory[i] = string.Empty;

        for (int i = 0; i < 5; i++)
            nameLocationActiveMap[i] = string.Empty;

        // Milestone slots use 0 as empty, so milestone id 0 cannot be told apart from a free slot.
        for (int i = 0; i < idHitosCompled.Length; i++)
            idHitosCompled[i] = 0;
    }

    ~Salva()
    {
        currentLevel = string.Empty;
        scenes.Clear();
    }

    /// <summary>
    /// Writes into the first slot holding 0; when all 14 are taken the milestone is dropped
    /// silently. Duplicates are not checked.
    /// </summary>
    public void AddIdHitosCompled(int hitoComplete)
    {
        for (int i = 0; i < idHitosCompled.Length; i++)
        {
            if(idHitosCompled[i] == 0)
            {
                idHitosCompled[i] = hitoComplete;
                break;
            }
        }
    }

    /// <summary>
    /// ContainsHito(0) returns true whenever any slot is still free, because 0 marks an empty slot.
    /// </summary>
    public bool ContainsHito(int hito)
    {

        for (int i = 0; i < idHitosCompled.Length; i++)
        {
            if (idHitosCompled[i] == hito)
                return true;
        }
        return false;
    }

    public void setPosCharacter(Vector3 pos)
    {
        initPosCharacter[0] = pos.x;
        initPosCharacter[1] = pos.y;
        initPosCharacter[2] = pos.z;
    }

    public void AddElemento(string nomb, DatosSalva pSalva)
    {
        bool contain = scenes.ContainsKey(nomb);
        if (contain) //si ya existe el personaje
        {
            scenes.Remove(nomb);
            scenes.Add(nomb, pSalva);
        }
        else
            scenes.Add(nomb, pSalva);
    }

    public void setNumber(int pNumber)
    {
        number = pNumber;
    }

    public void AddItemConv(string item, int pState)
    {
        bool contain = itemConvinados.ContainsKey(item);
        if(contain)
        {
            itemConvinados.Remove(item);
            itemConvinados.Add(item, pState);
        }
        else
            itemConvinados.Add(item, pState);   
    }

    /// <summary>
    /// Clears to -1 first so slots left from a longer earlier list do not linger; more than 8 ids
    /// throws IndexOutOfRangeException.
    /// </summary>
    public void AddIdMissions(List<int> idListMissions)
    {
        for(int i =0; i < 8; i++)
            idMissions[i] = -1;

        int pos = 0;
        foreach(int id in idListMissions)
        {
            idMissions[pos] = id;
            pos++;
        }
    }
    
    /// <summary>
    /// Same reset-then-fill rule with a limit of 12; a 13th id throws.
    /// </summary>
    public void AddIdMissionCompleted(List<int> listIdMissionsCompleted)
    {
        for (int i = 0; i < 12; i++)
            idMissionsCompleted[i] = -1;

        int pos = 0;
        foreach (int id in listIdMissionsCompleted)
        {
            idMissionsCompleted[pos] = id;
            pos++;
        }
    }

    /// <summary>
    /// Each GameObject must carry an Item component or GetComponent returns null and the read of
    /// names throws; more than 20 items throws.
    /// </summary>
    public void AddNameItemsInventary(List<GameObject> listNameItems)
    {
        /*Limpiar Posiciones*/
        for (int i = 0; i < 20; i++)
            itemsInventory[i] = string.Empty;

        int pos = 0;
        foreach (GameObject item in listNameItems)
        {
           
            Item itemScript = item.GetComponent<Item>();
            itemsInventory[pos] = itemScript.names;
            pos++;
        }
    }

    public void addNewChanceStateObject(string pNombre, int pEstado)
    {
        bool contain = ChangeStatesObjects.ContainsKey(pNombre);
        if (contain) //si ya existe el 
        {
            ChangeStatesObjects.Remove(pNombre);
            ChangeStatesObjects.Add(pNombre, pEstado);
        }
        else//Si no lo contiene
            ChangeStatesObjects.Add(pNombre, pEstado);
    }

    /// <summary>
    /// Removing a missing name does nothing.
    /// </summary>
    public void deleteChanceStateObject(string pNombre)
    {
        bool contain = ChangeStatesObjects.ContainsKey(pNombre);
        if (contain) //si ya existe el 
        {
            ChangeStatesObjects.Remove(pNombre);
        }
        
    }

    /// <summary>
    /// numero is a local reset to 0 on each call, so every scene is always stored with value 0.
    /// </summary>
    public void AddScenesToLoadCinematics(string scenes)
    {
        int numero = 0;
        bool encontro = scenesToLoadCinematics.ContainsKey(scenes);

        if (encontro)
        {
            scenesToLoadCinematics.Remove(scenes);
            scenesToLoadCinematics.Add(scenes, numero);
        }
        else
            scenesToLoadCinematics.Add(scenes, numero);

    }

    /// <summary>
    /// The loop does not stop after a write, so one name fills every empty slot; with slots 0 and 1
    /// taken, "X" goes into slots 2, 3 and 4.
    /// </summary>
    public void AddNameLocationMap(string nameLocation)
    {
        for (int i = 0; i < 5; i++)
        {

            if (nameLocation != string.Empty && nameLocationActiveMap[i] == string.Empty)
            {
                nameLocationActiveMap[i] = nameLocation;
            }
        }
    }

    /// <summary>
    /// map_elements is matched to slots by position; only active elements whose slot is already
    /// non-empty and differs get renamed. More than 5 elements throws.
    /// </summary>
    public void SaveNameLocationMap(List<GameObject> map_elements)
    {
        int contador = 0;
        foreach (GameObject elem in map_elements)
        {
            if (elem.activeSelf)
            {
                if (nameLocationActiveMap[contador] != elem.name && nameLocationActiveMap[contador] != string.Empty)
                {
                    nameLocationActiveMap[contador] = elem.name;
                }
            }
            contador++;
        }

    }

    public void setCurrentLevel(string pCurrenteLevel)
    {
        currentLevel = pCurrenteLevel;
    }

    /// <summary>
    /// Also blanks the mission Text fields through MissionScript.Instance, so that singleton must
    /// exist when this runs.
    /// </summary>
    public void ClearData()
    {
        currentCamara = string.Empty;
        currentLevel = string.Empty;
        currentBlock = string.Empty;
        itemConvinados.Clear();
        scenes.Clear();
        scenesToLoadCinematics.Clear();
        ChangeStatesObjects.Clear();
        initPosCharacter[0] = 0.0f;
        initPosCharacter[1] = 0.0f;
        initPosCharacter[2] = 0.0f;


        foreach (Text m in MissionScript.Instance.missions)
        {
            m.text = string.Empty;
        }

        for(int i =0; i < 8; i++)
            idMissions[i] = -1;

        for (int i = 0; i < 12; i++)
            idMissionsCompleted[i] = -1;


        for (int i = 0; i < 20; i++)
            itemsInventory[i] = string.Empty;

        for (int i = 0; i < idHitosCompled.Length; i++)
            idHitosCompled[i] = 0;

        for (int i = 0; i < 5; i++)
            nameLocationActiveMap[i] = string.Empty;
    }

}
