/*
 * Keeps one persistent manager alive across scene loads. It saves and restores the state of each
 * level, handles the pause, map and menu keys, places the information balloons, and reacts to
 * mission and milestone numbers. Salvar(0) gathers the live scene through prepararInform into the
 * shared salva object and serializes it with BinaryFormatter to persistentDataPath plus nameSalva
 * plus ".dat". Cargar first reads that file, or creates it when missing, and copies it into salva.
 * It then sets salvaInicial and calls itself again, so that cargarnivel pushes the stored state
 * back onto the BlockWall and Obj tagged objects. When the file names another level, Update
 * finishes the job: it waits until Unity reports sceneToLoad as loaded and then calls Cargar. Most
 * methods reach shared state through the static SceneManager field rather than this, so the data
 * lives on the instance kept by Awake.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GEMS;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// This class can take control of the scenes and the audio files
/// </summary> 
public class Manager : GameEventListener
{
    //Singleton
   public static Manager SceneManager;
   /// <summary>
   /// Update shows this object while current_level is "Present" and hides it on any other level,
   /// calling SetActive only when the state has to change.
   /// </summary>
   public GameObject imagenCarga;  

    //references to special game objects
    private static GameObject container;
    /// <summary>
    /// Milestone 4 sets this before loading Menus. The Escape handler for menu id 6 then deletes
    /// current_profile's save file, clears salvaInicial and resets this flag to false.
    /// </summary>
    public bool finish_game;

    //variables of management of files
    private Salva salva = new Salva();
    /// <summary>
    /// Becomes true once the save file has been read into salva during this run. Cargar branches on
    /// it, and Salvar calls Cargar first while it is false. DeleteTempSave and the finished-game
    /// Escape path reset it, so the next load reads the file again.
    /// </summary>
    private bool salvaInicial;
    /// <summary>
    /// Record for the loaded level found by cargarnivel. It is filled by TryGetValue and is read
    /// only inside the branch where that lookup succeeded.
    /// </summary>
    private DatosSalva dataScene;
    /// <summary>
    /// Built as Application.persistentDataPath plus "/" in Awake, Salvar and Cargar. Every profile
    /// file path is this prefix followed by the profile name and ".dat". SetProfile and
    /// RemoveProfile rely on Awake having set it.
    /// </summary>
    private string direccionSalva;        //location of the file

    //type of save for name
    public int chargeType;

    /// <summary>
    /// Cargar sets this when the file's currentLevel differs from the loaded level. Each frame,
    /// Update compares it with the loaded level name; on a match it clears the field and calls
    /// Cargar to restore that level.
    /// </summary>
    public string sceneToLoad = string.Empty; //It sets the current level in the correct type of initial game

    //variable name to save
    public string nameSalva;

    //current language
    private int idioma;

    //Important scene Objects
    public GameObject Inventario;
    /// <summary>
    /// Like Inventario, this is hidden by GameSleep and shown by GameAwake. CargarEscena reads the
    /// Animator on its child named Menu.
    /// </summary>
    public GameObject Tareas;
    /// <summary>
    /// Every restored Objects and StateBlock receives this shared hint object. GameAwake empties
    /// its Text, and the interaction toggles show or hide it.
    /// </summary>
    public GameObject Hint;
    /// <summary>
    /// Restored objects receive this as menuInformation. Update forces it hidden every frame while
    /// the map menu is on top.
    /// </summary>
    public GameObject MenuInteraccion;
    /// <summary>
    /// Anchor whose screen position places the main balloon in LocateBalloon. It is also handed to
    /// objects, blocks and conversations during restore.
    /// </summary>
    public Transform posGlobePlayer;
    /// <summary>
    /// Anchors for the lower-left and lower-right balloons. LocateBalloon falls back to them, in
    /// that order, when the main balloon does not fit on screen.
    /// </summary>
    public Transform posGlobePlayerLeft;
    public Transform posGlobePlayerRigth;
    public Material outLineMaterial;
    /// <summary>
    /// Parent of the balloon Images. LocateBalloon takes its Image children, inactive ones
    /// included, by index 0, 2 and 3, so at least four must exist.
    /// </summary>
    public GameObject GlobesInformation;
    public GameObject GlobesInformationBlocks;
    /// <summary>
    /// GameAwake and GameSleep toggle this together with Inventario, Tareas and Hint.
    /// </summary>
    public GameObject Quick;
    /// <summary>
    /// Must carry a NavMeshAgent and a Player_Movement component. The restore code switches the
    /// agent off around every position change and back on afterwards.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// Awake applies this as the hardware cursor with a zero hotspot and CursorMode.Auto.
    /// </summary>
    public Texture2D Normal_Cursor_Texture;
    public Texture2D Over_Cursor_Texture;
    /// <summary>
    /// Each Salvar(0) starts its StartNotificationSave component, passing the current language
    /// value.
    /// </summary>
    public GameObject NotificationSave;
    public GameObject Full_Main_Camera;

    /// <summary>
    /// Starts as "Present". Awake starts the intro timer only in that state, Begin moves it to
    /// "Menus", and LoadScene and CargarEscena set it to the target level. Update's key checks and
    /// the loading image compare against these exact strings.
    /// </summary>
    public string current_level = "Present";
    /// <summary>
    /// Cargar sets this to nameSalva when a save file is read. The finished-game Escape path
    /// deletes the file stored under this name.
    /// </summary>
    public string current_profile;
    /// <summary>
    /// Starts true, so the first Update refreshes every Texts-tagged object and the mission text.
    /// Update clears it after one pass, so setting it true again requests another refresh.
    /// </summary>
    public bool update_language = true;
    /// <summary>
    /// Works as a handshake with LocateBalloon. LocateBalloon sets it true when a balloon opens,
    /// and a player click sets it false; on the next frame the balloon is hidden and the flag goes
    /// back to true. Pause, map and Escape handling also set it false to close an open balloon.
    /// </summary>
    public bool isGlobeInformationActive = true;
    public bool active_Conversation;
    /// <summary>
    /// Update fills this lazily with the object named "Scene" once such an object exists.
    /// </summary>
    public GameObject Scene;  //This is the level where the player is interacting right now
    /// <summary>
    /// The menu currently on top. Its MenuID.id selects the Escape behaviour in Update, and null
    /// means no menu is open.
    /// </summary>
    public GameObject current_active_menu;
    /// <summary>
    /// Map location containers, matched by exact GameObject name. The names of the active ones are
    /// stored in salva and reactivated by cargarnivel.
    /// </summary>
    public List<GameObject> map_elements;

    //First time loading?
    private bool first_load;

    /// <summary>
    /// this function assigns the values of a save to a save of the singleton
    /// </summary> 
    /// <param name="pToCopy"></param> 
    private void CopySalva (Salva pToCopy)
    {
        // Copies a deserialized save into the singleton's salva. Every field except scenes is
        // assigned directly, so arrays such as idMissions end up referring to the same arrays as
        // pToCopy rather than to duplicates.
        SceneManager.salva.currentCamara = pToCopy.currentCamara;
        SceneManager.salva.currentLevel = pToCopy.currentLevel;
        SceneManager.salva.idMissions = pToCopy.idMissions;
        SceneManager.salva.idMissionsCompleted = pToCopy.idMissionsCompleted;
        SceneManager.salva.idHitosCompled = pToCopy.idHitosCompled;
        SceneManager.salva.scenesToLoadCinematics = pToCopy.scenesToLoadCinematics;
        SceneManager.salva.itemsInventory = pToCopy.itemsInventory;
        SceneManager.salva.ChangeStatesObjects = pToCopy.ChangeStatesObjects;
        SceneManager.salva.nameLocationActiveMap = pToCopy.nameLocationActiveMap;
        // scenes is merged entry by entry through AddElemento instead of being replaced.
        // prepararInform, for its part, removes an existing key before calling AddElemento for it.
        foreach (KeyValuePair<string, DatosSalva> pair in pToCopy.scenes)
        {
            SceneManager.salva.AddElemento(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// This function stores the information of a scene in the variable of type save "DatosSalva", This ones later are used to store the new variable of type save
    /// </summary> 
     private void prepararInform()
    {
        // Captures the live scene into a new DatosSalva and stores it in salva.scenes under the
        // loaded level name, along with the global lists for missions, inventory and map. It
        // relies on tags: BlockWall for doors and gates, Obj for interactive items, a MainCamera
        // carrying DataCamera, and an optional Character. Every object is stored under both
        // entries of its nombre array, so cargarnivel can find it later through nombre[idioma]
        // whichever language index is current.
        Debug.Log("PrepararInfEntro");
         DatosSalva data_save_scene = new DatosSalva();
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("BlockWall"); //Find all blocks scene
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Obj");//Find all object inteactives of the scene
        // The scene must contain a MainCamera-tagged object with a DataCamera component; its
        // activePoint becomes the camera stored in this record.
        DataCamera cameraActive = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DataCamera>(); //Find Camera of the scene
        GameObject character = GameObject.FindGameObjectWithTag("Character"); //find Player

        UpdateLanguaje(); //update language player for get name object

        //GET INFORMATION OF STATE OF BLOCKS
        foreach (GameObject block in blocks)
        {
            // Each BlockWall holds one or two StateBlock children, found even when inactive
            // because of the true argument. Each is stored as the pair [active flag, GameObject
            // activeSelf] under the block name plus "1" or "2". For example, a block named Gate
            // with one StateBlock that is active but hidden is stored as Gate1 = [true, false].
            StateBlock[] stateBlock;
            stateBlock = block.GetComponentsInChildren<StateBlock>(true);
            bool[] stateTransition = new bool[2];
            // Any length other than 1 lands in this branch, which reads indexes 0 and 1. A third
            // StateBlock, if present, is not recorded.
            if (stateBlock.Length == 1) //only have one state and active
            {
                stateTransition[0] = stateBlock[0].active;
                stateTransition[1] = stateBlock[0].gameObject.activeSelf;
                data_save_scene.addNewBlock(block.name + "1", stateTransition);
            }
            else // have two state and two active
            {
                bool[] stateTransition1 = new bool[2];
                stateTransition1[0] = stateBlock[0].active;
                stateTransition1[1] = stateBlock[0].gameObject.activeSelf;
                string name_1 = block.name + "1";
                data_save_scene.addNewBlock(name_1, stateTransition1);

                bool[] stateTransition2 = new bool[2];
                stateTransition2[0] = stateBlock[1].active;
                stateTransition2[1] = stateBlock[1].gameObject.activeSelf;
                string name_2 = block.name + "2";
                data_save_scene.addNewBlock(name_2, stateTransition2);
            }
        }
        //END GET INFORMATION BLOCKS

        //GET INFORMATION OBJECTS
        foreach (GameObject theObject in objects)
        {
            if (theObject.GetComponent<Objects>())
            {
                Objects script = theObject.GetComponent<Objects>();
                // estado -1 marks a pickable item. It is stored as -2 while InvScript does not
                // list logoItems in the inventory and as -1 once it does. On load, that number is
                // passed to Iniciar, so the object knows whether it was picked.
                if (script.estado == -1) //it's necessary to know if the object is pick because it is not in scene
                {
                    bool itemPick = InvScript.intance.existeItem(script.logoItems);
                    if (!itemPick)
                    {
                        data_save_scene.addNewObject(script.nombre[0], -2); //is in scene
                        data_save_scene.addNewObject(script.nombre[1], -2);
                    }
                    else
                    {
                        data_save_scene.addNewObject(script.nombre[0], -1); //is pick
                        data_save_scene.addNewObject(script.nombre[1], -1);
                    }
                }
                else if(script.recicle) //save the objects recicle with the position of scene where was eliminate
                {
                    float[] positionObj = new float[3];
                        positionObj[0] = theObject.transform.position.x;
                        positionObj[1] = theObject.transform.position.y;
                        positionObj[2] = theObject.transform.position.z;
                        data_save_scene.addNewObjectRecicle(script.nombre[0], positionObj);
                        data_save_scene.addNewObjectRecicle(script.nombre[1], positionObj); 
                }
                else // else save the state
                {
                    data_save_scene.addNewObject(script.nombre[0], script.estado);
                    data_save_scene.addNewObject(script.nombre[1], script.estado);
                }
                // Conversation progress is captured only for Obj items that also carry Objects. It
                // stores the saved node, the two flags, the completed-task ids, the given item
                // names and their counts. One DatosConversacion instance is stored under both
                // names.
                if (theObject.GetComponent<Conversacion>()) // if this object is interactive with conversation save the information of conversation
                {
                    bool takeMissions = theObject.GetComponent<Conversacion>().CumplingMisions;
                    bool objectConver = theObject.GetComponent<Conversacion>().needObjectToSpeak;
                    int nodeConversation = theObject.GetComponent<Conversacion>().nodeSaveConversation;
                    int numberMissions = theObject.GetComponent<Conversacion>().list_taskCompled.Count;
                    int numberItemsGiven = theObject.GetComponent<Conversacion>().list_itemsGiven.Count;
                    bool taskcompleted = theObject.GetComponent<Conversacion>().taskcompleted;
                    DatosConversacion dataConver = new DatosConversacion(nodeConversation, takeMissions, objectConver, numberMissions, numberItemsGiven, taskcompleted);
                    dataConver.addMisiones(theObject.GetComponent<Conversacion>().list_taskCompled);
                    dataConver.addNameItemsGiven(theObject.GetComponent<Conversacion>().list_itemsGiven);
                    data_save_scene.addNewConver(script.nombre[0], dataConver);
                    data_save_scene.addNewConver(script.nombre[1], dataConver);
                }
            }
        }
        //END GET INFORMATION OBJECTS

        //SAVE LIST MISSIONS ACTUAL AND MISSIONS COMPLETED
        SceneManager.salva.AddIdMissions(MissionScript.Instance.idsMission);
        // Missions, inventory and active map locations are stored on salva itself rather than in
        // data_save_scene, so every scene record shares them.
        SceneManager.salva.AddIdMissionCompleted(MissionScript.Instance.idsMissionCompleted);
        //END

        //SAVE NAME ITEMS OF THE INVENTARY
        SceneManager.salva.AddNameItemsInventary(InvScript.intance.listaItems);
        //END

        //SAVE THE ACTIVE LOCATIONS OF THE MAP
        SceneManager.salva.SaveNameLocationMap(map_elements);
        //END

        //SAVE THE CURRENT CAMERA
        data_save_scene.setCameraAct(cameraActive.activePoint);
        //END
        if (character)
        {
            // Skipped when no Character-tagged object exists, in which case this call does not set
            // posCharacter.
            data_save_scene.setPosCharacter(character.transform.position); //SAVE THE POSITION OF THE PLAYER             
        }

        // Application.loadedLevelName is the legacy Unity call for the active level's name; this
        // string is the key into salva.scenes.
        string level = Application.loadedLevelName; //NAME SCENE

        // Any existing record is removed before the new one is added, so a level's entry holds
        // only the latest capture, with nothing merged from the previous one.
        if (SceneManager.salva.scenes.ContainsKey(level)) //if the scene already saved remove this and her information and next add new Information
        {
            SceneManager.salva.scenes.Remove(level);
            SceneManager.salva.AddElemento(level, data_save_scene);
        }
        else  //if the scene has never been stored before
        {
            SceneManager.salva.AddElemento(level, data_save_scene);
        }
    }

    /// <summary>
    /// This function takes a variable of type save and transforms the actual level with the values
    /// </summary> 
    private void cargarnivel()
    {
        // Applies salva to the loaded level. Map locations are rebuilt, and the mission text and
        // inventory are cleared, in every case. When the level has its own record, the block and
        // object states, the conversations and, when chargeType is 0, the camera and player
        // position come from it. Without a record, only the saved camera and shared references are
        // applied, and recicle objects are removed.
        Debug.Log("CargarEntro");
        bool existeEscena;
        // dataScene receives the record only when the level name is a key. The branches below read
        // it only when existeEscena is true.
        existeEscena = SceneManager.salva.scenes.TryGetValue(Application.loadedLevelName, out dataScene); // verify that the level  has been recorded before
        // All containers are switched off first, then each name in nameLocationActiveMap is
        // switched back on. ActiveLocationMap also passes every name back to AddNameLocationMap.
        DesactiveLocationMap();
        string[] locationActiveList = SceneManager.salva.nameLocationActiveMap;
        foreach(string name in locationActiveList)
        {
            ActiveLocationMap(name);
        }
        //clear page of the tasks and load important information to stored
        MissionScript.Instance.ClearMissionsText();
        // Read before the branch, so both restore paths use the same mission and inventory data.
        int[] idMisions = SceneManager.salva.idMissions;
        int[] idMissionsCompleted = SceneManager.salva.idMissionsCompleted;
        InvScript.intance.CleanItemsInventary();
        string[] nameItemsInventory = SceneManager.salva.itemsInventory;
        //end of function

        if (existeEscena) //if the scene has been saved before you found the information 
        {
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("BlockWall");
            GameObject[] objetos = GameObject.FindGameObjectsWithTag("Obj");
            // Uses the DataCamera singleton and the Player reference, instead of searching by tag
            // as prepararInform does.
            DataCamera camaraActiva = DataCamera.Intance;
            GameObject character = Player;
            MissionScript.Instance.LoadTextMissionsPanel(idMisions);
            MissionScript.Instance.LoadMissionsCompleted(idMissionsCompleted);
            InvScript.intance.LoadItemsToInventaryByName(nameItemsInventory);

            //Assign the state of the special blocks of the walls, for example doors, gates
            foreach (GameObject block in blocks)
            {
                // Every block first receives the shared balloon, hint and anchor references, for
                // one StateBlock or for two. The stored pairs are then applied by key, so a block
                // with no saved key keeps its scene defaults.
                StateBlock[] stateBlock;
                stateBlock = block.GetComponentsInChildren<StateBlock>(true);
                if (stateBlock.Length > 1)
                {
                    stateBlock[0].globeInteraction = SceneManager.GlobesInformation;
                    stateBlock[0].hint = SceneManager.Hint;
                    stateBlock[1].globeInteraction = SceneManager.GlobesInformation;
                    stateBlock[1].hint = SceneManager.Hint;
                    stateBlock[0].posGlobePlayerLeft = posGlobePlayerLeft;
                    stateBlock[0].posGlobePlayerRigth = posGlobePlayerRigth;
                    stateBlock[1].posGlobePlayerLeft = posGlobePlayerLeft;
                    stateBlock[1].posGlobePlayerRigth = posGlobePlayerRigth;
                    stateBlock[0].posGlobePlayer = posGlobePlayer;
                    stateBlock[1].posGlobePlayer = posGlobePlayer;
                }
                else
                {
                    stateBlock[0].globeInteraction = SceneManager.GlobesInformation;
                    stateBlock[0].hint = SceneManager.Hint;
                    stateBlock[0].posGlobePlayer = posGlobePlayer;
                    stateBlock[0].posGlobePlayerLeft = posGlobePlayerLeft;
                    stateBlock[0].posGlobePlayerRigth = posGlobePlayerRigth;
                }
                bool[] stateObj;
                // stateObj[0] restores the StateBlock's active flag and stateObj[1] its
                // GameObject's active state, mirroring the pair built by prepararInform. A stored
                // key ending in 2 expects the block to still have a second StateBlock.
                if (dataScene.bloks.TryGetValue(block.name + "1", out stateObj)) //transition the state saved to the state of current block
                {
                    stateBlock[0].active = stateObj[0];
                    stateBlock[0].gameObject.SetActive(stateObj[1]);
                }
                if (dataScene.bloks.TryGetValue(block.name + "2", out stateObj))
                {
                    stateBlock[1].active = stateObj[0];
                    stateBlock[1].gameObject.SetActive(stateObj[1]);
                }
            }
            //load interactive objects and transition state saved
            foreach (GameObject theObject in objetos)
            {
                if (theObject.GetComponent<Objects>())
                {
                    Objects stateObj = theObject.GetComponent<Objects>();
                    stateObj.hint = SceneManager.Hint;
                    stateObj.menuInformation = SceneManager.MenuInteraccion;
                    stateObj.player = SceneManager.Player;
                    stateObj.posGlobePlayer = posGlobePlayer;
                    stateObj.globeInteraction = SceneManager.GlobesInformation;
                    float[] listRecicleObj;

                    // Lookups use nombre[idioma], the name in the current language. Because the
                    // save holds both names, the entry is found whichever language was active when
                    // saving, as long as idioma is a valid index into nombre.
                    if(dataScene.objsRecicle.TryGetValue(stateObj.nombre[idioma], out listRecicleObj)) //Load Object recicle
                    {
                        stateObj.InitObjectPosition(listRecicleObj);
                    }
                    else
                    {
                        int currentState; //else assign to the state save before

                        // A recorded state is applied through Iniciar, but a pending entry for the
                        // same name in salva.ChangeStatesObjects takes precedence. Unlike the
                        // no-record path, that pending entry is not removed here. An Obj with
                        // neither a recycle entry nor a state entry was not recorded and is
                        // destroyed.
                        if (dataScene.objsScene.TryGetValue(stateObj.nombre[idioma], out currentState))
                        {
                            int stateChanced;
                            if (SceneManager.salva.ChangeStatesObjects.TryGetValue(stateObj.nombre[idioma], out stateChanced))
                            {
                                stateObj.Iniciar(stateChanced);
                            }
                            else
                            {
                                stateObj.Iniciar(currentState);
                            }
                        }
                        else
                        {
                            Destroy(stateObj.gameObject); //if is not in list of the scene, the object is destoy
                        }
                    }
                    DatosConversacion conversationData;
                    // Saved conversation data sets nodoConversacion on the Objects script. When a
                    // Conversacion is present, it also sets that component's node, flags and
                    // balloon references. The two loops below append the saved task ids and given
                    // item names to its lists.
                    if (dataScene.convers.TryGetValue(stateObj.nombre[idioma], out conversationData))
                    {
                        stateObj.nodoConversacion = conversationData.nodeConversation;
                        if (stateObj.GetComponent<Conversacion>())
                        {
                            stateObj.GetComponent<Conversacion>().posGlobePlayer = posGlobePlayer;
                            stateObj.GetComponent<Conversacion>().posGlobePlayerLeft = posGlobePlayerLeft;
                            stateObj.GetComponent<Conversacion>().posGlobePlayerRigth = posGlobePlayerRigth;
                            stateObj.GetComponent<Conversacion>().nodeSaveConversation = conversationData.nodeConversation;
                            stateObj.GetComponent<Conversacion>().taskcompleted = conversationData.estadoMission;
                            stateObj.GetComponent<Conversacion>().CumplingMisions = conversationData.cumplingMission;
                            stateObj.GetComponent<Conversacion>().needObjectToSpeak = conversationData.needObjectToSpeak;
                            stateObj.GetComponent<Conversacion>().uiGlobesConvers = SceneManager.GlobesInformation;
                        }

                        int[] misionsCompled = conversationData.misionesCumplidas;
                        string[] itemsGiv = conversationData.itemsGiven;

                        foreach (int miCup in misionsCompled)
                        {
                            stateObj.GetComponent<Conversacion>().Add_list_taskCompled(miCup);
                        }
                        foreach (string itGive in itemsGiv)
                        {
                            stateObj.GetComponent<Conversacion>().Add_list_itemsGiven(itGive);
                        }                  
                     }                
                }
            }
            // Update forces chargeType to 0 while the Menus level is loaded. Only with that value
            // is the saved camera started through DataCamera.Iniciar and the player moved to the
            // stored x, y, z, with its NavMeshAgent off during the move.
            if (SceneManager.chargeType == 0)
            {
                SceneManager.Player.GetComponent<NavMeshAgent>().enabled = false;
                Camera activePoint = camaraActiva.Iniciar(dataScene.camaraActiva);
                character.transform.position = new Vector3(dataScene.posCharacter[0], dataScene.posCharacter[1], dataScene.posCharacter[2]);
                character.GetComponent<Player_Movement>().activa = activePoint;
                SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true;
            }          
        }

        else
        {
            // With no record for this level, a non-empty currentCamara still lets the level start
            // from the saved camera and reloads missions and inventory. An empty one skips all of
            // this and leaves the mission panel and inventory as cleared above.
            if (SceneManager.salva.currentCamara != string.Empty)   // if there is no data for the scene is loaded the current camera saved
            {
                SceneManager.Player.GetComponent<NavMeshAgent>().enabled = false;
                if (SceneManager.chargeType == 0)
                {
                    Camera activePoint = DataCamera.Intance.Iniciar(SceneManager.salva.currentCamara);
                    if (activePoint)
                    {
                        Player.GetComponent<Player_Movement>().activa = activePoint;
                        // The player is moved to the fixed point (0, 0, 20) only when Iniciar
                        // returned a camera.
                        Player.GetComponent<Transform>().position = new Vector3(0, 0, 20f);
                    }
                }
                SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true;
                
                GameObject[] objetos = GameObject.FindGameObjectsWithTag("Obj");
                GameObject[] blocks = GameObject.FindGameObjectsWithTag("BlockWall");
                MissionScript.Instance.LoadTextMissionsPanel(idMisions);
                MissionScript.Instance.LoadMissionsCompleted(idMissionsCompleted);
                InvScript.intance.LoadItemsToInventaryByName(nameItemsInventory);
                foreach (GameObject theObject in objetos)
                {
                    if (theObject.GetComponent<Objects>())
                    {
                        Objects stateObj = theObject.GetComponent<Objects>();
                        stateObj.hint = SceneManager.Hint;
                        stateObj.menuInformation = SceneManager.MenuInteraccion;
                        stateObj.player = SceneManager.Player;
                        stateObj.globeInteraction = SceneManager.GlobesInformation;
                        stateObj.posGlobePlayer = posGlobePlayer;
                        // A pending change queued by ExecuteAction for this name is applied once
                        // and then deleted from salva. Every recicle object is destroyed on this
                        // path.
                        int stateChanced;
                        if (SceneManager.salva.ChangeStatesObjects.TryGetValue(stateObj.nombre[idioma], out stateChanced))
                        {
                            stateObj.Iniciar(stateChanced);
                            SceneManager.salva.deleteChanceStateObject(stateObj.nombre[idioma]);
                        }
                        if (stateObj.recicle)
                        { 
                            Destroy(stateObj.gameObject);                           
                        }
                     }
                    // Conversacion references are set on any Obj carrying that component, whether
                    // or not it also has an Objects script.
                    if (theObject.GetComponent<Conversacion>())
                    {
                        theObject.GetComponent<Conversacion>().posGlobePlayer = posGlobePlayer;
                        theObject.GetComponent<Conversacion>().posGlobePlayer = posGlobePlayer;
                        theObject.GetComponent<Conversacion>().posGlobePlayerLeft = posGlobePlayerLeft;
                        theObject.GetComponent<Conversacion>().posGlobePlayerRigth = posGlobePlayerRigth;
                        theObject.GetComponent<Conversacion>().uiGlobesConvers = SceneManager.GlobesInformation;
                    }
                }
                //load the information special of some block wall like door or gate
                foreach (GameObject block in blocks)
                {
                    StateBlock[] stateBlock;
                    stateBlock = block.GetComponentsInChildren<StateBlock>(true);
                    if (stateBlock.Length > 1)
                    {
                        stateBlock[0].globeInteraction = SceneManager.GlobesInformation;
                        stateBlock[0].hint = SceneManager.Hint;
                        stateBlock[1].globeInteraction = SceneManager.GlobesInformation;
                        stateBlock[1].hint = SceneManager.Hint;
                        stateBlock[0].posGlobePlayerLeft = posGlobePlayerLeft;
                        stateBlock[0].posGlobePlayerRigth = posGlobePlayerRigth;
                        stateBlock[1].posGlobePlayerLeft = posGlobePlayerLeft;
                        stateBlock[1].posGlobePlayerRigth = posGlobePlayerRigth;
                        stateBlock[0].posGlobePlayer = posGlobePlayer;
                        stateBlock[1].posGlobePlayer = posGlobePlayer;
                    }
                    else
                    {
                        stateBlock[0].globeInteraction = SceneManager.GlobesInformation;
                        stateBlock[0].hint = SceneManager.Hint;
                        stateBlock[0].posGlobePlayer = posGlobePlayer;
                        stateBlock[0].posGlobePlayerLeft = posGlobePlayerLeft;
                        stateBlock[0].posGlobePlayerRigth = posGlobePlayerRigth;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This function initializes the state of a new object
    /// </summary> 
    /// <param name="obj"></param> 
    public void InitStateObject(Objects obj)
    {
        // Gives an object created at runtime the same shared references that cargarnivel hands to
        // scene objects, without changing its state. posGlobePlayer is set only on its
        // Conversacion, not on the Objects script.
        obj.hint = SceneManager.Hint;
        obj.menuInformation = SceneManager.MenuInteraccion;
        obj.player = SceneManager.Player;
        obj.globeInteraction = SceneManager.GlobesInformation;
        if (obj.GetComponent<Conversacion>())
        {
            obj.GetComponent<Conversacion>().posGlobePlayer = posGlobePlayer;
            obj.GetComponent<Conversacion>().posGlobePlayerLeft = posGlobePlayerLeft;
            obj.GetComponent<Conversacion>().posGlobePlayerRigth = posGlobePlayerRigth;
            obj.GetComponent<Conversacion>().uiGlobesConvers = SceneManager.GlobesInformation;
        }
    }

    /// <summary>
    /// save the file
    /// </summary> 
    /// <param name="tipoSalva"></param> 
    public void Salvar(int tipoSalva)
    {
        // Writes the save according to tipoSalva. 1 only refreshes salva in memory through
        // prepararInform. 0 also shows the save notification, records the current level and
        // serializes salva to the profile file. 2 refreshes only the active mission ids before
        // writing. Any other value does nothing after the initial load.
        direccionSalva = Application.persistentDataPath + "/";
        BinaryFormatter bf = new BinaryFormatter();

        // If the file has not been loaded during this run, Cargar runs first, so salva holds the
        // file's contents before anything is added and the file is sure to exist.
        if (!SceneManager.salvaInicial) //it is not a file that has already opened, this means that it has not been loaded for the first time
        {
            Cargar(); //Start Cargar and store information new file
        }

        if (tipoSalva == 1) //variable save for preparalInforme
        {
            prepararInform(); //prepare to save the important data
        }

        else
        {
            if (tipoSalva == 0) //type save when you pick an item or make a activity that change to the state of the scene
            {
                UpdateLanguaje();
                NotificationSave.GetComponent<StartNotificationSave>().startNotificationSave(idioma);
                // FileMode.Open requires the file to exist already. The stream is opened before
                // prepararInform gathers the scene and is closed after Serialize.
                FileStream file = File.Open(direccionSalva + nameSalva + ".dat", FileMode.Open);
                prepararInform(); // storage the information current for save
                // Recording the loaded level lets the next Cargar for this profile spot a
                // different level and load it through sceneToLoad.
                SceneManager.salva.setCurrentLevel(Application.loadedLevelName); // storage the information  of current level
                bf.Serialize(file, SceneManager.salva);  //Save system         
                file.Close();
            }
            else        if (tipoSalva == 2)  //type save for see the misions complete
            {
                // Only the active mission ids are refreshed here. Scene records, inventory and
                // current level are written exactly as salva already holds them.
                FileStream file = File.Open(direccionSalva + nameSalva + ".dat", FileMode.Open);          
                SceneManager.salva.AddIdMissions(MissionScript.Instance.idsMission);               
                bf.Serialize(file, SceneManager.salva);  //Save system         
                file.Close();
            }
        }
    }

    /// <summary>
    /// this function load the level of the file save and assign the values of variables
    /// </summary> 
    public void Cargar()
    {
        // Works in passes through recursion. While salvaInicial is false, it reads the profile
        // file into salva, sets the flag and calls itself; the next pass, with the flag true,
        // applies salva to the loaded level through cargarnivel. A missing file is created first,
        // and the following call reads it back through the same path as an existing one.
        direccionSalva = Application.persistentDataPath + "/";
        BinaryFormatter bf = new BinaryFormatter();

        if (SceneManager.salvaInicial) // the save was already loaded before
        {
            cargarnivel();  // loads the new Scene
            // Only when current_level is "Bohio" does a restore end with ActivatePlayer, which
            // toggles the NavMeshAgent and calls GameAwake.
            if (SceneManager.current_level == "Bohio")
            {
                StartCoroutine(ActivatePlayer());
            }
        }
        else
        {

            if (File.Exists(direccionSalva + nameSalva + ".dat")) //if there is a file save, the information is obtained and new scene is loaded
            {                
                FileStream file = File.Open(direccionSalva + nameSalva + ".dat", FileMode.Open);
                Salva newSalva = (Salva)bf.Deserialize(file);                
                // The saved camera name goes to DataCamera before any level change. idioma and
                // current_profile are refreshed from PlayerPrefs and nameSalva.
                DataCamera.Intance.activePoint = newSalva.currentCamara;
                idioma = UnityEngine.PlayerPrefs.GetInt("Lang");
                current_profile = nameSalva;

                // When the file names a level other than the loaded one, sceneToLoad is set and
                // the load is requested. This call still continues, and its recursive Cargar runs
                // cargarnivel on the level loaded at that moment; Update calls Cargar again once
                // the requested level is reported loaded.
                if (newSalva.currentLevel != string.Empty)//There is a special scene loaded, for example a out door or objects that has been destroyed before
                {
                    if (newSalva.currentLevel != Application.loadedLevelName)  // multiple scene that has the same script level, for example special objects,  the position of this  object not is affected.
                    {
                        SceneManager.sceneToLoad = newSalva.currentLevel;
                        LoadScene(newSalva.currentLevel);
                    }
                }

                    // salvaInicial is set before the recursive call, so that call goes straight to
                    // cargarnivel instead of reading the file again.
                    CopySalva(newSalva);
                SceneManager.salvaInicial = true;
                file.Close(); //We close the stream
                Cargar(); //Load the information
            }
            else  //there is not a file save, a new one is created
            {
                // New profile: salva is cleared, the cinematic list is rebuilt, and a fresh object
                // starts at level "Bohio" with camera "CamaraCuarto". The cinematic scenes and
                // setNumber(4) are applied to both newSalva and the in-memory salva, but only
                // newSalva is written.
                SceneManager.salva.ClearData();
                CinematicsControl.instance.InitCinematicsList();
                FileStream file = File.Create(direccionSalva + nameSalva + ".dat");
                Salva newSalva = new Salva();
                //Establecemos los datos iniciales del juego
                newSalva.currentLevel = "Bohio";
                newSalva.currentCamara = "CamaraCuarto";
                idioma = UnityEngine.PlayerPrefs.GetInt("Lang");
                foreach (var itemName in CinematicsControl.instance.scenesToLoadCinematics)
                {                    
                    newSalva.AddScenesToLoadCinematics(itemName);
                    SceneManager.salva.AddScenesToLoadCinematics(itemName);
                }
                SceneManager.salva.setNumber(4);
                newSalva.setNumber(4);
                bf.Serialize(file, newSalva);
                file.Close();
                // salvaInicial is still false here, so this call takes the File.Exists path, reads
                // back the file just written and copies it into salva.
                Cargar();
            }
        }
    }

    /// <summary>
    /// This function activate the player because when the scene is charge the player is deactivated
    /// </summary>
    /// <returns></returns>
    private IEnumerator ActivatePlayer()
    {
        // Switches the NavMeshAgent off, waits one short scaled-time delay, switches it back on,
        // then calls GameAwake to show the HUD and set Time.timeScale to 1.
        SceneManager.Player.GetComponent<NavMeshAgent>().enabled = false; //Inicio de cinematica para terminar la carga
        yield return new WaitForSeconds(0.001f);
        SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true; //Fin de la cinematica y activacion del control del personaje
        
        SceneManager.GameAwake(); //Reinicio del tiempo del juego
        StopCoroutine(ActivatePlayer());
    }

    /// <summary>
    /// this function verify that the scene has been played the cinematics and charge the scene to play
    /// </summary> 
    /// <param name="sceneToPlay"></param> 
    /// <returns></returns>
    public bool ScenePlayCinematics(string sceneToPlay) //Load a new scene
    {       
        // Returns true at most once per scene name. The first call that finds the name removes it
        // from scenesToLoadCinematics, so later calls for the same scene return false.
        if (SceneManager.salva.scenesToLoadCinematics.ContainsKey(sceneToPlay)) //verify if the scene to load has her music cinematic
        {
            SceneManager.salva.scenesToLoadCinematics.Remove(sceneToPlay);
            return true;
        }
        return false;
    }

    /// <summary>
    /// current_level is updated before the request to Loading, so Update's checks compare against
    /// the target level from this point on.
    /// </summary>
    public void LoadScene(string pScene) //Load a new scene
    {         
        current_level = pScene;
        Loading.Instance.LoadLevel(current_level);
    }


    /// <summary>
    /// ///script begin of load a new scene, the principal idea is authorize the states of animations for the differents menus
    /// </summary>
    private IEnumerator CargarEscena(string pScene)
    {
        // Stops both HUD menu Animators, then polls every frame while Inventario is active, until
        // both report their Idle state. It then waits 0.05 seconds, puts the game to sleep and
        // passes pScene to Loading. GameSleep deactivates Inventario, and that ends the while loop
        // on its next check. If Inventario is already inactive, the loop never runs and no load
        // starts.
        Animator inventory = SceneManager.Inventario.transform.FindChild("Menu").GetComponent<Animator>();
        Animator tasks = SceneManager.Tareas.transform.FindChild("Menu").GetComponent<Animator>();

        inventory.Stop();
        tasks.Stop();

        while (SceneManager.Inventario.activeSelf)
        {
            if (inventory.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Idle")) //wait for the transition state of animation 
            {
                if (tasks.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Idle"))  //wait for the transition state of animation 
                {
                    yield return new WaitForSeconds(0.05f);
                    current_level = pScene;        
                    GameSleep();
                    Loading.Instance.LoadLevel(pScene);        
                    StopCoroutine(CargarEscena(pScene));   
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// This function update the global variable with the language data on the player
    /// </summary> 
    private void UpdateLanguaje()
    {       
       // PlayerPrefs.GetInt returns 0 when "Lang" was never set, so idioma defaults to 0. The
       // value indexes the nombre arrays, and the mission methods map 0 to the es texts and 1 to
       // the en texts.
       idioma = UnityEngine.PlayerPrefs.GetInt("Lang");     
    }

    /// <summary>
    /// this function change the name of the profile
    /// </summary> 
    /// <param name="NewName"></param> 
    /// <param name="OldName"></param> 
    public void SetProfile(string NewName,string OldName)
    {
        // Renames by copying and then deleting, but only when the old file exists and the name
        // actually changes. File.Copy without overwrite throws if NewName's file already exists,
        // leaving the old file in place. On the other paths nameSalva becomes NewName.
        if (File.Exists(direccionSalva + OldName + ".dat") && NewName != OldName)
        {
            File.Copy(direccionSalva + OldName + ".dat", direccionSalva + NewName + ".dat");
            File.Delete(direccionSalva + OldName + ".dat");
            nameSalva = NewName;
        }
        else
        {
            nameSalva = NewName;
        }
    }

    /// <summary>
    /// This function erase a file save of the device
    /// </summary> 
    /// <param name="pNameSalva"></param> 
    /// <returns></returns>
    public bool RemoveProfile(string pNameSalva)
    {
        // Returns whether a file was found and deleted. A missing profile is not an error and
        // yields false.
        bool fileExist = false;       
        if (File.Exists(direccionSalva + pNameSalva + ".dat"))
        {
            File.Delete(direccionSalva + pNameSalva + ".dat");
            fileExist = true;
        }
        return fileExist;
    }

    /// <summary>
    /// This function stop the interaction of Feednback
    /// </summary> 
    /// <returns></returns>
    private bool OnAttempt_StopInteraction() //boton parar
    {
        // Stores the choice under PlayerPrefs key "Interaccion", 1 here and 0 in the play variant,
        // so it lasts beyond the session. The hint object is hidden or shown to match.
        UnityEngine.PlayerPrefs.SetInt("Interaccion", 1);
        SceneManager.Hint.SetActive(false);
        return true;
    }

    /// <summary>
    /// This function play the interaction of Feednback
    /// </summary> 
    /// <returns></returns>
    private bool OnAttempt_PlayInteraction()
    {
        UnityEngine.PlayerPrefs.SetInt("Interaccion", 0);
        SceneManager.Hint.SetActive(true);
        return true;
    }


    /// <summary>
    /// this function delete the current scene saved
    /// </summary> 
    public void DeleteTempSave() // delete the scene saved before, to replay
    {
        // Clears only the in-memory scene records and itemConvinados and resets salvaInicial, so
        // the next Salvar or Cargar reads the file again. Missions, inventory, map names and
        // cinematics in salva are kept, and the file on disk is not touched.
        salva.scenes.Clear();
        salva.itemConvinados.Clear();
        salvaInicial = false;
    }

    /// <summary>
    /// this function delete the name scene of list cinematics
    /// </summary> 
    /// <param name="scene"></param> 
    public void DeleteSceneCinematics(string scene) //delete the name scene of list cinematics  
    {        
        // Performs the same removal as ScenePlayCinematics, without reporting whether the name was
        // present.
        SceneManager.salva.scenesToLoadCinematics.Remove(scene);
    }

    /// <summary>
    /// this function pass the game to free mode
    /// </summary> 
    public void GameAwake() //function changes when you are seeing a cinematic
    {
        // Shows the four HUD objects, empties the hint text, turns the camera's AudioListener off
        // and restarts interaction on the CheckOutMenu under Inventario. It then sets
        // Time.timeScale to 1 and raises the PlayInteraction event.
        SceneManager.Inventario.SetActive(true);
        SceneManager.Tareas.SetActive(true);
        SceneManager.Quick.SetActive(true);
        SceneManager.Hint.SetActive(true);
        SceneManager.Hint.GetComponent<Text>().text = string.Empty;
        DataCamera.Intance.gameObject.GetComponent<AudioListener>().enabled = false;
        SceneManager.Inventario.GetComponentInChildren<CheckOutMenu>().RestartInteraction();
        Time.timeScale = 1;
        GEHandler.PlayInteraction.Try.Invoke();
    }

    /// <summary>
    /// this function pass the game to sleep mode
    /// </summary> 
    public void GameSleep() //function changes when you are seeing a cinematic
    {
        // Reverses GameAwake's visibility, listener and event, but leaves Time.timeScale and the
        // hint text unchanged. Update calls it when opening the map or pause menu, Begin after
        // loading Menus, and CargarEscena before a load.
        SceneManager.Inventario.SetActive(false);
        SceneManager.Tareas.SetActive(false);
        SceneManager.Quick.SetActive(false);
        SceneManager.Hint.SetActive(false);
        DataCamera.Intance.gameObject.GetComponent<AudioListener>().enabled = true;
        GEHandler.StopInteraction.Try.Invoke();
    }

    /// <summary>
    /// this function activate global Information
    /// </summary> 
    /// <param name="text"></param> 
    /// <param name="activeGlobeder"></param>
    public void ShowGlobeInformation(string text, bool activeGlobeder)
    {
        // Each call starts its own LocateBalloon coroutine, so a second call while a balloon is
        // open runs a second placement loop over the same objects.
        StartCoroutine(LocateBalloon(text,activeGlobeder));
    }

    /// <summary>
    /// this function is in charge of ordering the information
    /// </summary> 
    /// <param name="text"></param> 
    /// <param name="activeGlobeder"></param>
    IEnumerator LocateBalloon(string text, bool activeGlobeder)
    {
        //get the elements of Globes
        Image[] globes = GlobesInformation.GetComponentsInChildren<Image>(true);
        // Depends on the order of Image components under GlobesInformation, inactive ones
        // included. Index 0 is the main balloon, 2 the lower-right one and 3 the lower-left one.
        Image globoDer = globes[0];
        Image globoBottonDer = globes[2];
        Image globoBottonIzq = globes[3];
        //end get the elements of globes 

        GlobesInformation.SetActive(true);
        Vector3 positionPlayerCamera = Vector3.zero;
        globoDer.gameObject.SetActive(true);
        globoBottonDer.gameObject.SetActive(true);
        globoBottonIzq.gameObject.SetActive(true);

        //work with the canvas guest to behind the player

        //the element "der" is default that the player interactive
        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayer.position);
        // Each balloon is moved to its anchor's screen position from WorldToScreenPoint, with
        // depth dropped. All three are active and placed before any IsinsideScreen test, because
        // that test sees only active children.
        globoDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        //element Left belows  
        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerLeft.position);
        globoBottonIzq.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        //element Left right 
        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerRigth.position);
        globoBottonDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        // The preference order is main, lower-left, lower-right. The first balloon that fits gets
        // the text, and the other two are emptied and hidden. If none fits, the whole group is
        // hidden, and the wait loop below exits right after the half-second delay.
        if (IsinsideScreen(globoDer.gameObject)) //It's possible seealble the global whit all elements
        {     

            globoDer.GetComponentInChildren<Text>().text = text;
            globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
            globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;

            //Desabling the other globes
            globoBottonDer.gameObject.SetActive(false);
            globoBottonIzq.gameObject.SetActive(false);
        }
        else if (IsinsideScreen(globoBottonIzq.gameObject)) //It's possible seealble the lower left globe
        {
            globoBottonIzq.GetComponentInChildren<Text>().text = text;
            globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;
            globoDer.GetComponentInChildren<Text>().text = string.Empty;

            //Desabling the other globes
            globoBottonDer.gameObject.SetActive(false);
            globoDer.gameObject.SetActive(false);
        }
        else if (IsinsideScreen(globoBottonDer.gameObject)) //It's possible seealble the lower globe der
        {
            globoBottonDer.GetComponentInChildren<Text>().text = text;
            globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
            globoDer.GetComponentInChildren<Text>().text = string.Empty;

            //Desabling the other globes
            globoBottonIzq.gameObject.SetActive(false);
            globoDer.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Dont Place to put Globes");
            globoDer.gameObject.SetActive(false);
            globoBottonDer.gameObject.SetActive(false);
            globoBottonIzq.gameObject.SetActive(false);
            GlobesInformation.SetActive(false);
            isGlobeInformationActive = true; //It delete a information global old
        }

        // The flag is set true after the delay, so a false written during the first half second
        // does not close the balloon.
        yield return new WaitForSeconds(0.5f); // inserted for able the animation
        SceneManager.isGlobeInformationActive = true;
        //global stays active until the player clicks
        while (GlobesInformation.activeSelf)
        {
            UnityEngine.Debug.Log(DataCamera.Intance.GetComponent<Camera>().pixelWidth + "x" + DataCamera.Intance.GetComponent<Camera>().pixelHeight);
            UnityEngine.Debug.Log(globoDer.rectTransform.position);
            // Closing takes two frames. A FirstClick from Player_Movement sets the flag false, and
            // the next frame hides every balloon and sets it true again. Outside code closes the
            // balloon the same way, by setting the flag false.
            if (!SceneManager.isGlobeInformationActive) // active to close the globes
            {
                if (GlobesInformation.activeSelf)
                {
                    globoDer.gameObject.SetActive(false);
                    globoBottonDer.gameObject.SetActive(false);
                    globoBottonIzq.gameObject.SetActive(false);
                    GlobesInformation.SetActive(false);
                    isGlobeInformationActive = true;
                }
            }
            else if (SceneManager.Player.GetComponent<Player_Movement>().FirstClick) // The player has pressed to others element
            {
                SceneManager.isGlobeInformationActive = false;
            }
            yield return null;
        }
    }

    //this function verify if the element text is over from the screen player
    public bool IsinsideScreen(GameObject obj)
    {
        // Checks only children named "rigth" and "left" on x and "top" on y, treating their
        // RectTransform positions as screen pixels against the camera's pixel size; any other
        // child is ignored. For example, on a camera 1920 pixels wide, a "left" child at x = -12
        // makes the result false. Inactive children are not collected, so they always pass.
        RectTransform[] elementsGlobe = obj.GetComponentsInChildren<RectTransform>();
        int sizeWitdh = DataCamera.Intance.GetComponent<Camera>().pixelWidth;
        int sizeHeight = DataCamera.Intance.GetComponent<Camera>().pixelHeight;
        foreach (RectTransform element in elementsGlobe) // verify element to element
        {
            if (element.gameObject.name == "rigth")
            {
                if (element.position.x > sizeWitdh || element.position.x < 0)
                {
                    return false;
                }
            }
            else
            {
                if (element.gameObject.name == "left")
                {
                    if (element.position.x > sizeWitdh || element.position.x < 0)
                    {
                        return false;
                    }
                }
                else if (element.gameObject.name == "top"
                    && (element.position.y > sizeHeight || element.position.y < 0))
                {
                    return false;
                }
            }
        }
        return true;
    }


    // Functions of the increase and decrease of misions


    public bool OnAttempt_AddMission(int numberMission)
    {
        // Ids 0 to 12 register the id with MissionScript and add its text for the current
        // language: Lang 0 picks text_mission_es, Lang 1 picks text_mission_en. Any other Lang
        // value leaves the text empty, and the empty text is still passed to AddMission. Ids 13
        // and 14 register only the id, other numbers do nothing, and the result is false in every
        // case.
        string bMission = string.Empty;

        switch (numberMission)
        {
            case 0:
                MissionScript.Instance.AddMissionId(0);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[0];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[0];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 1:
                MissionScript.Instance.AddMissionId(1);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[1];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[1];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 2:
                MissionScript.Instance.AddMissionId(2);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[2];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[2];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 3:
                MissionScript.Instance.AddMissionId(3);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[3];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[3];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 4:
                MissionScript.Instance.AddMissionId(4);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[4];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[4];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 5:
                MissionScript.Instance.AddMissionId(5);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[5];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[5];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 6:
                MissionScript.Instance.AddMissionId(6);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[6];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[6];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 7:
                MissionScript.Instance.AddMissionId(7);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[7];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[7];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 8:
                MissionScript.Instance.AddMissionId(8);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[8];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[8];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 9:
                MissionScript.Instance.AddMissionId(9);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[9];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[9];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 10:
                MissionScript.Instance.AddMissionId(10);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[10];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[10];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 11:
                MissionScript.Instance.AddMissionId(11);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[11];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[11];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 12:
                MissionScript.Instance.AddMissionId(12);
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[12];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[12];
                }
                MissionScript.Instance.AddMission(bMission);
                break;
            case 13:
                MissionScript.Instance.AddMissionId(13);
                break;
            case 14:
                MissionScript.Instance.AddMissionId(14);
                break;
            default: break;
        }
        return false;
    }

    public bool OnAttempt_CompleteMission(int numberMission)
    {
        // Ids 1 to 12 are skipped when idsMissionCompleted already contains them, so repeated
        // completions are ignored. Id 0 is recorded and ended without that check. Ids 13 and 14
        // only record completion, and the result is false in every case.
        string bMission = string.Empty;

        // For example, numberMission 3 with Lang 1 takes text_mission_en[3], adds 3 to the
        // completed ids and ends that text, unless 3 is already listed.
        switch (numberMission)
        {
            case 0:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[0];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[0];
                }
                MissionScript.Instance.AddMissionCompleted(0);
                MissionScript.Instance.endMission(bMission);
                break;
            case 1:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[1];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[1];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(1))
                {
                    MissionScript.Instance.AddMissionCompleted(1);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[2];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[2];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(2))
                {
                    MissionScript.Instance.AddMissionCompleted(2);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[3];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[3];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(3))
                {
                    MissionScript.Instance.AddMissionCompleted(3);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[4];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[4];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(4))
                {
                    MissionScript.Instance.AddMissionCompleted(4);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[5];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[5];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(5))
                {
                    MissionScript.Instance.AddMissionCompleted(5);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[6];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[6];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(6))
                {
                    MissionScript.Instance.AddMissionCompleted(6);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[7];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[7];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(7))
                {
                    MissionScript.Instance.AddMissionCompleted(7);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[8];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[8];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(8))
                {
                    MissionScript.Instance.AddMissionCompleted(8);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[9];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[9];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(9))
                {
                    MissionScript.Instance.AddMissionCompleted(9);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[10];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[10];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(10))
                {
                    MissionScript.Instance.AddMissionCompleted(10);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 11:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[11];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[11];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(11))
                {
                    MissionScript.Instance.AddMissionCompleted(11);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 12:
                if (PlayerPrefs.GetInt("Lang") == 0)
                {
                    bMission = MissionScript.Instance.text_mission_es[12];
                }
                else if (PlayerPrefs.GetInt("Lang") == 1)
                {
                    bMission = MissionScript.Instance.text_mission_en[12];
                }
                if (!MissionScript.Instance.idsMissionCompleted.Contains(12))
                {
                    MissionScript.Instance.AddMissionCompleted(12);
                    MissionScript.Instance.endMission(bMission);
                }
                break;
            case 13:
                MissionScript.Instance.AddMissionCompleted(13);
                break;
            case 14:
                MissionScript.Instance.AddMissionCompleted(14);
                break;
            default: break;
        }
        return false;
    }

    //End functions missions



    public enum typeAction {changeModel = 1,changePosition=2, deleteObject=3,changePropertiesObject = 4}

    
    /// <summary>
    /// Runs a numbered milestone at most once per recorded number: ContainsHito guards the whole
    /// switch, and most cases call AddIdHitosCompled before Salvar(0) writes the file. Cases 3, 4,
    /// 9, 11 and 16 do not record their number, so they run again on every call. The result is
    /// false in every case.
    /// </summary>
    private bool OnAttempt_ExecuteHito(int numberHito)
    {
        //This if , is only to be implemented one time
        if (!SceneManager.salva.ContainsHito(numberHito))
        {
            switch (numberHito)
            {
                case 1:  //hut eight is caved
                    // Turns on the active flag of every StateBlock under the blocks named
                    // "Cuarto-Patio" and "Monte-Bohio" in the loaded level. It then completes
                    // mission 0, records the milestone and saves, so prepararInform captures those
                    // flags.
                    GameObject[] blocks = GameObject.FindGameObjectsWithTag("BlockWall"); //Find all blocks scene

                    foreach (GameObject block in blocks)
                    {
                        StateBlock[] stateBlock;
                        stateBlock = block.GetComponentsInChildren<StateBlock>(true);

                        if (block.name == "Cuarto-Patio" || block.name == "Monte-Bohio")
                        {
                            if (stateBlock.Length > 1) //have two state
                            {
                                stateBlock[0].active = true;
                                stateBlock[1].active = true;
                            }
                            else //only have one
                            {
                                stateBlock[0].active = true;
                            }
                        }
                    }
                    OnAttempt_CompleteMission(0);
                    SceneManager.salva.AddIdHitosCompled(1);
                    Salvar(0);
                    break;


                
                case 2: //change state in container
                    // Teleports the camera through its Map component and opens two map containers,
                    // whose names ActiveLocationMap records in salva, before saving.
                    DataCamera.Intance.gameObject.GetComponent<Map>().Teleport("Centro-Campamento-Cinematica Campamento");
                    
                    ActiveLocationMap("Camp_Container");
                    ActiveLocationMap("Forest_Container");
                    SceneManager.salva.AddIdHitosCompled(2);
                    Salvar(0);
                    break;
                
                case 3: //change state in container
                    ActiveLocationMap("Hut_Container");
                    ActiveLocationMap("Town_Container");
                    // Edits the stored records of other levels rather than live objects:
                    // LocationRelease marks blocks in the "Monte" and "Bohio" entries, so the
                    // change shows when cargarnivel next restores those levels. The keys follow
                    // the block name plus 1 or 2 scheme that prepararInform uses.
                    Dictionary<string, DatosSalva> scenes = salva.scenes;
                    DatosSalva localScene;
                    bool[] activeBlock = new bool[2];
                    activeBlock[0] = true;
                    activeBlock[1] = true;
                    scenes.TryGetValue("Monte", out localScene);
                    localScene.LocationRelease("Monte-Bohio1", activeBlock);
                    localScene.LocationRelease("Rio-Crucero1", activeBlock);
                    scenes.TryGetValue("Bohio", out localScene);
                    localScene.LocationRelease("Cuarto-Sala1", activeBlock);
                    localScene.LocationRelease("Cuarto-Sala2", activeBlock);
                    localScene.LocationRelease("Pueblo-Bohio1", activeBlock);
                    localScene.LocationRelease("Sembrado-Patio1", activeBlock);

                    Salvar(0);
                    break;

               
                case 4:
                    // Sets finish_game and loads Menus without saving. The credits Escape handler
                    // later deletes the profile because this flag is set.
                    finish_game = true;
                    LoadScene("Menus");
                    break;
                case 5:
                    SceneManager.salva.AddIdHitosCompled(5);
                    Salvar(0);
                    break;
                case 6:
                    SceneManager.salva.AddIdHitosCompled(6);
                    Salvar(0);
                    break;
                case 7:
                    SceneManager.salva.AddIdHitosCompled(7);
                    Salvar(0);
                    break;
                case 8:
                    SceneManager.salva.AddIdHitosCompled(8);
                    Salvar(0);
                    break;
                
                case 9:
                    Salvar(0);
                    break;
                
                case 10:
                    SceneManager.salva.AddIdHitosCompled(10);
                    Salvar(0);
                    break;
                
                case 11:
                    Salvar(0);
                    break;
                
                case 12:
                    SceneManager.salva.AddIdHitosCompled(12);
                    Salvar(0);
                    break;
                
                case 13:
                    SceneManager.salva.AddIdHitosCompled(13);
                    Salvar(0);
                    break;
               
                case 14:
                    SceneManager.salva.AddIdHitosCompled(14);
                    Salvar(0);
                    break;
                
                case 15:
                    SceneManager.salva.AddIdHitosCompled(15);
                    Salvar(0);
                    break;
                
                case 16:
                    Salvar(0);
                    break;
                
                case 17:
                    SceneManager.salva.AddIdHitosCompled(17);
                    Salvar(0);
                    break;
              
                default: break;
            }
        }
        return false;
    }

    /// <summary>
    /// This function determines how to modified a object in the scene of diferetent form
    /// </summary> 
    /// <param name="type"></param> 
    /// <param name="nameObject"></param> 
    /// <param name="findObjectLocalScene"></param> 
    /// <param name="nameSceneToLoadData"></param> 
    /// <param name="newState"></param> 
    /// <param name="canInteraction"></param> 
    /// <returns></returns>
    public bool ExecuteAction(typeAction type, string[] nameObject, bool findObjectLocalScene, string nameSceneToLoadData, int newState, bool canInteraction)
    {
        // Changes an object either in the loaded level or in another level's stored record. It
        // matches nombre[idioma] against nameObject[idioma], so both arrays must be valid at the
        // current language index.
        switch (type)
        {
            case typeAction.changeModel:
                // Local path: each State component on a matching Obj gets Ejecutar(newState), and
                // the first one that returns true ends the method with true. If none does, the
                // switch falls through to the final return, which is also true.
                if (findObjectLocalScene)
                {
                    GameObject[] objetos = GameObject.FindGameObjectsWithTag("Obj");
                    foreach (GameObject actualObj in objetos)
                    {
                        Objects localObj = actualObj.GetComponent<Objects>();
                        if (localObj != null && localObj.nombre[idioma] == nameObject[idioma])
                        {
                            bool conection = false;
                            State[] localStates = actualObj.GetComponents<State>();

                            foreach (State localState in localStates)
                            {
                                conection = localState.Ejecutar(newState);
                                if (conection)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Remote path: if the target level's record holds the object with a different
                    // state and no pending change exists for that name, the new state is written
                    // into that record. For example, an object stored as 2 with newState 3 is
                    // rewritten to 3 and true is returned, while newState 2 returns false. A level
                    // with no record queues the change in ChangeStatesObjects, which cargarnivel
                    // applies when that level is restored.
                    DatosSalva localScene;
                    int actualState = 0;
                    bool conection = SceneManager.salva.scenes.TryGetValue(nameSceneToLoadData, out localScene);
                    if (conection)
                    {
                        bool isTrue = localScene.objsScene.TryGetValue(nameObject[idioma], out actualState);
                        if (isTrue && actualState != newState)
                        {
                            int chance_state_obj;
                            if (!SceneManager.salva.ChangeStatesObjects.TryGetValue(nameObject[idioma], out chance_state_obj))
                            {
                                localScene.addNewObject(nameObject[idioma], newState);
                                return true;
                            }
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else  //saved that has not been visited by the player
                    {
                        SceneManager.salva.addNewChanceStateObject(nameObject[idioma], newState);
                    }
                }
                break;

            // The local path matches changeModel. The remote path writes newState even when a
            // pending change exists. A level with no record gets nothing written, and the call
            // still returns true.
            case typeAction.deleteObject:

                if (findObjectLocalScene)
                {
                    GameObject[] objetos = GameObject.FindGameObjectsWithTag("Obj");
                    foreach (GameObject actualObj in objetos)
                    {
                        Objects localObj = actualObj.GetComponent<Objects>();
                        if (localObj != null && localObj.nombre[idioma] == nameObject[idioma])
                        {
                            bool conection = false;
                            State[] localStates = actualObj.GetComponents<State>();
                            foreach (State localState in localStates)
                            {
                                conection = localState.Ejecutar(newState);
                                if (conection)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    DatosSalva localScene;
                    int actualState = 0;
                    bool conection = SceneManager.salva.scenes.TryGetValue(nameSceneToLoadData, out localScene);
                    if (conection)
                    {
                        bool isTrue = localScene.objsScene.TryGetValue(nameObject[idioma], out actualState);
                        if (isTrue && actualState != newState)
                        {
                            DatosSalva localSave;
                            if (SceneManager.salva.scenes.TryGetValue(nameSceneToLoadData, out localSave))
                            {
                                localSave.addNewObject(nameObject[idioma], newState);
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                break;
            // Only the loaded level is searched, and the first match gets canItemInteraction set.
            // With findObjectLocalScene false, nothing changes and the call returns true.
            case typeAction.changePropertiesObject:
                if (findObjectLocalScene)
                {
                    GameObject[] objetos = GameObject.FindGameObjectsWithTag("Obj");
                    foreach (GameObject actualObj in objetos)
                    {
                        Objects localObj = actualObj.GetComponent<Objects>();
                        if (localObj != null && localObj.nombre[idioma] == nameObject[idioma])
                        {
                            localObj.canItemInteraction = canInteraction;
                            return true;
                        }
                    }
                }
                break;
            // changePosition has no case of its own and lands here, returning true without any
            // change.
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// this function active a location of the map
    /// </summary> 
    /// <param name="nameScene_Container"></param>
    public void ActiveLocationMap(string nameScene_Container) //gets and change the values in the local db
    {
        // Enables the first container whose name matches exactly and records that name in salva. A
        // name with no matching container is neither shown nor recorded.
        foreach (GameObject item in map_elements)
        {
            if (item.name == nameScene_Container)
            {
                SceneManager.salva.AddNameLocationMap(nameScene_Container);
                item.gameObject.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// this function desactive all container
    /// </summary> 
    public void DesactiveLocationMap()
    {
        // Hides every container without changing the names stored in salva. cargarnivel calls this
        // before reactivating the saved set.
        foreach (GameObject item in map_elements)
        {
            item.gameObject.SetActive(false);         
        }
    }

    /// <summary>
    /// this function initializes the singleton
    /// </summary> 
    private void Awake()  //sequence of singleton
    {
        // direccionSalva and idioma are set before the singleton check. The first instance becomes
        // SceneManager and survives level loads. A later duplicate has its GameObject destroyed,
        // which Unity carries out at the end of the frame, so the rest of this Awake still runs
        // for it.
        direccionSalva = Application.persistentDataPath + "/";
        UpdateLanguaje();
        //Si no hay una instacia de la clase asignamos esta
        if (SceneManager == null)
        {
            SceneManager = this;
        }
        else if (SceneManager != this) //Si la variable ya está asignada y no es igual a éste , destruimos ésta 
        {
            Destroy(gameObject);
        }

        //Don't destroy on load
        DontDestroyOnLoad(SceneManager.gameObject);

        // Only at the intro ("Present") is the cursor hidden and Begin scheduled to move to Menus
        // after 5 seconds. The normal cursor texture is applied in every case.
        if (current_level == "Present")
        {
            Cursor.visible = false;
            StartCoroutine(Begin(5f));
        }
        Cursor.SetCursor(Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);        
    }

    void Update()
    {
        // Begin sets first_load after switching to Menus, so this block runs once: it shows the
        // cursor and calls Music_Player.Play(0).
        if (current_level == "Menus" && first_load)
        {
            Cursor.visible = true;
            Music_Player.Instance.Play(0);

            first_load = false;
        }

        // While the map menu is on top, the interaction menu and balloons are forced hidden every
        // frame.
        if (current_active_menu != null && current_active_menu.name == "Map Menu")
        {
            SceneManager.MenuInteraccion.SetActive(false);
            SceneManager.GlobesInformation.SetActive(false);
        }

        // GameObject.Find searches by name every frame until an object named "Scene" appears.
        if (!Scene && GameObject.Find("Scene"))
        {
            Scene = GameObject.Find("Scene");
        }

        // M opens the map only during play. It is blocked on Menus and the intro, while credits,
        // pause, the pause confirmation or the map itself is open, during cinematics or the
        // tutorial, and while mission text is being written or deleted. Opening the map pauses
        // through UI_Manager, records the map as the active menu, plays the menu sound and calls
        // GameSleep.
        if (Input.GetKeyDown(KeyCode.M) && current_level != "Menus" && current_level != "Present"
            && !UI_Manager.Instance.Credits_Menu.activeSelf && !UI_Manager.Instance.Pause_Menu.activeSelf
            && !UI_Manager.Instance.Pause_Confirmation_Dialog.activeSelf
            && !Loading.Instance.playCinematics && !UI_Manager.Instance.Map_Menu.activeSelf
            && !Loading.Instance.tutorial && !MissionScript.Instance.delete_mission
            && !MissionScript.Instance.write_mission && !MissionScript.Instance.write_List_missions
            && !MissionScript.Instance.delete_List_missions)
        {
            SceneManager.isGlobeInformationActive = false;
            UI_Manager.Instance.PauseGame(true);
            current_active_menu = UI_Manager.Instance.Map_Menu;
            GetComponent<Menus_FX>().Play(0);
            GameSleep();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With a menu open, Escape closes it or steps back according to its MenuID.id. With no
            // menu, during play, it opens the pause menu. Both are blocked while mission text is
            // being written or deleted. Before the switch, every TextEffect loses its highlight
            // colour and its Outline.
            if (current_active_menu && !MissionScript.Instance.delete_mission
                && !MissionScript.Instance.write_mission && !MissionScript.Instance.write_List_missions
                && !MissionScript.Instance.delete_List_missions)
            {
                SceneManager.isGlobeInformationActive = false;
                TextEffect[] texts = FindObjectsOfType<TextEffect>();

                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i].ChangeColor(false);
                    texts[i].gameObject.GetComponent<Outline>().enabled = false;
                }

                // Ids 0, 8 and 14 hide the menu, call UI_Manager.isPaused and resume play through
                // GameAwake. Ids 1, 10 and 13 hide it and call isPaused without GameAwake. Ids 2
                // to 5 fall back to the options menu, 7 and 9 reopen the pause menu, and 11 and 12
                // return to the profile menu. An id not listed does nothing.
                switch (current_active_menu.GetComponent<MenuID>().id)
                {
                    case 0:
                        current_active_menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        GameAwake();
                        current_active_menu = null;
                        GetComponent<Menus_FX>().Play(0);

                        break;
                    case 1:
                        current_active_menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        GetComponent<Menus_FX>().Play(0);
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        current_active_menu.SetActive(false);
                        GetComponent<Menus_FX>().Play(0);
                        current_active_menu = UI_Manager.Instance.Options_Menu;
                        break;
                    case 6:
                        // Credits close through the camera's Credits component during play, or
                        // through UI_Manager on Menus and the intro. After the final milestone
                        // (finish_game), this also deletes current_profile's save file and clears
                        // salvaInicial, so that profile starts fresh next time. Otherwise control
                        // returns to the options menu.
                        if (current_level != "Menus" && current_level != "Present")
                        {
                            DataCamera.Intance.gameObject.GetComponent<Credits>().Show(false);
                        }
                        else
                        {
                            UI_Manager.Instance.ShowCredits(false);
                        }

                        if (!finish_game)
                        {
                            current_active_menu = UI_Manager.Instance.Options_Menu;
                        }
                        else
                        {
                            UI_Manager.Instance.isPaused();
                            RemoveProfile(current_profile);
                            salvaInicial = false;
                            current_active_menu = null;
                            finish_game = false;
                        }
                        break;
                    case 7:
                        current_active_menu.SetActive(false);
                        GetComponent<Menus_FX>().Play(0);
                        current_active_menu = UI_Manager.Instance.Pause_Menu;
                        current_active_menu.SetActive(true);
                        break;
                    case 8:
                        UI_Manager.Instance.Map_Menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        GetComponent<Menus_FX>().Play(0);
                        GameAwake();
                        break;
                    case 9:
                        current_active_menu.SetActive(false);
                        DataCamera.Intance.gameObject.GetComponent<Extras>().Exit();
                        GetComponent<Menus_FX>().Play(0);
                        current_active_menu = UI_Manager.Instance.Pause_Menu;
                        current_active_menu.SetActive(true);
                        break;
                    case 10:
                        current_active_menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        GetComponent<Menus_FX>().Play(0);                        
                        break;
                    case 11:
                    case 12:
                        current_active_menu.SetActive(false);
                        // FindObjectOfType returns the first active Profile it finds, and that
                        // Profile's Profile_Menu becomes the active menu.
                        current_active_menu = GameObject.FindObjectOfType<Profile>().Profile_Menu;
                        GetComponent<Menus_FX>().Play(0);
                        break;
                    case 13:
                        current_active_menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        GetComponent<Menus_FX>().Play(0);

                        break;
                    case 14:
                        current_active_menu.SetActive(false);
                        UI_Manager.Instance.isPaused();
                        Time.timeScale = 1.0f;
                        GameAwake();
                        GetComponent<Menus_FX>().Play(0);
                        break;
                }
            }
            else if (current_level != "Menus" && current_level != "Present" && !Loading.Instance.playCinematics
                && !MissionScript.Instance.delete_mission && !MissionScript.Instance.write_mission
                && !MissionScript.Instance.write_List_missions && !MissionScript.Instance.delete_List_missions)
            {
                SceneManager.isGlobeInformationActive = false;
                UI_Manager.Instance.PauseGame(false);
                current_active_menu = UI_Manager.Instance.Pause_Menu;
                GetComponent<Menus_FX>().Play(0);
                GameSleep();
            }
        }

        // The loading image follows current_level: shown only while it is "Present", hidden
        // otherwise, with SetActive called only when the state changes.
        if (current_level == "Present" && !imagenCarga.activeSelf)
        {
            imagenCarga.SetActive(true);
        }
        else if(current_level != "Present" && imagenCarga.activeSelf)
        {
            imagenCarga.SetActive(false);
        }

        // Completes a restore that Cargar started. Once Unity reports sceneToLoad as loaded, the
        // field is cleared first so this runs once. The HUD is woken unless the tutorial is
        // running, and Cargar then applies salva to the new level.
        if (SceneManager.sceneToLoad == UnityEngine.Application.loadedLevelName)
        {
            sceneToLoad = string.Empty;
            if (!Loading.Instance.tutorial)
            {				
                GameAwake();
            }
            Cargar();
        }

        // On the Menus level, chargeType is reset to 0 every frame, so the next restore places the
        // camera and player from the save unless another value is set after leaving Menus.
        if (UnityEngine.Application.loadedLevelName == "Menus")
        {
            chargeType = 0;
        }

        // Every Texts-tagged object must carry Multi_Language. The mission panel is refreshed only
        // when a MissionScript instance exists. The flag is then cleared, so the pass runs once
        // per request.
        if (update_language)
        {
            GameObject[] texts = GameObject.FindGameObjectsWithTag("Texts");

            for (int j = 0; j < texts.Length; j++)
            {
                texts[j].GetComponent<Multi_Language>().Update_Text_Language();
            }


            if (MissionScript.Instance)
            {
                MissionScript.Instance.UpdateMissionsLanguage();
            }

            update_language = false;
        }
    }

    /// <summary>
    /// After the delay, and only if still on the intro, this calls GameAwake, which sets time back
    /// to scale 1. It then switches current_level to "Menus", hides the player, loads Menus through
    /// Application.LoadLevel, arms first_load for Update and finally calls GameSleep to hide the
    /// HUD.
    /// </summary>
    IEnumerator Begin(float time)
    {
        yield return new WaitForSeconds(time);

        if (current_level == "Present")
        {
            GameAwake();
            current_level = "Menus";
            SceneManager.Player.SetActive(false);
            UnityEngine.Application.LoadLevel("Menus");
            first_load = true;
            GameSleep();
        }

        yield return true;

        StopCoroutine(Begin(time));
    }


    /// <summary>
    /// If is out the game, the temporal save is is deleted
    /// </summary> 
    void OnApplicationQuit()
    {
        // Quitting clears only the in-memory scene records through DeleteTempSave; whatever Salvar
        // wrote to disk stays.
        DeleteTempSave();
    }

    /// <summary>
    /// Reads and writes go to the singleton's current_active_menu, so access through any instance
    /// reaches SceneManager's field.
    /// </summary>
    public GameObject Current_Active_Menu { get { return SceneManager.current_active_menu; } set { SceneManager.current_active_menu = value; } }
}
