/*
 * A clickable or walk-in block that moves the player between two viewpoint cameras or into another
 * scene. A double click within dclic_sensitivity, or an entry into its trigger, leads either to a
 * camera switch (tipo 2: CambioCamaraPlace walks the player, Teleport warps it) or to a scene load
 * (tipo 1). The load records this block's parent name in DataCamera, so Start in the loaded scene
 * can call CargaLavel and place the player at beginPoint1. Clicks count only while one of the
 * block's two points is the active viewpoint, and a click on an inactive block shows a negative
 * message balloon instead.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections;

using GEMS;

using static Manager;


public class StateBlock : GameEventListener
{
    /// <summary>
    /// Set to 1 or 0 by changeState.
    /// </summary>
    public int state;
    /// <summary>
    /// Replaced in Start by the DataCamera singleton's GameObject.
    /// </summary>
    public GameObject MainCamera;
    /// <summary>
    /// point1 and point2 are the two viewpoint cameras, matched by name against
    /// DataCamera.activePoint; beginPoint1 and beginPoint2 are where the player arrives for each
    /// one and carry the ChangeCamera (or, for tipo 1, ChangeLevel) components that are armed on a
    /// switch.
    /// </summary>
    public GameObject point1;
    public GameObject point2;
    public GameObject beginPoint1;
    public GameObject beginPoint2;
    /// <summary>
    /// World anchors that are projected to the screen for the right, bottom-left and bottom-right
    /// balloons.
    /// </summary>
    public Transform posGlobePlayer;
    public Transform posGlobePlayerLeft;
    public Transform posGlobePlayerRigth;

    /// <summary>
    /// 1 loads levelName as a new scene and 2 switches between point1 and point2; any other value
    /// takes neither path.
    /// </summary>
    public int tipo; // tipo = 1 API, tipo = 2  CAMARA
    public string levelName;
    /// <summary>
    /// Gates both the click and trigger actions; when false, a click shows mensajeNegativo instead.
    /// </summary>
    public bool active;
    /// <summary>
    /// When true, the block disables its own GameObject after a camera switch.
    /// </summary>
    public bool auto_deactivate = true;
    //Interactiv Object
    public string character;


    /// <summary>
    /// Cursor shown while hovering over a usable block.
    /// </summary>
    public Texture2D cursorTexture;
    /// <summary>
    /// When set, GEHandler fires ExecuteHito with numberHito (or CompleteMission with
    /// numberMission) on an accepted click or entry.
    /// </summary>
    public bool CumpleHito;
    public int numberHito;
    public bool CumpleMission;
    public int numberMission;

    
    /// <summary>
    /// Longest gap in seconds between the two clicks of a double click, and also the delay before a
    /// lone click starts the walk to the block.
    /// </summary>
    float dclic_sensitivity = 0.2f;

    /// <summary>
    /// firs_click marks a pending first click and first_click_time records when it happened;
    /// OnMouseDown sets them and both OnMouseDown and Update clear them.
    /// </summary>
    bool firs_click = false;
    float first_click_time = 0.0f;

    public bool warp;
    /// <summary>
    /// Set while a lone click is walking the player here with the collider turned into a trigger;
    /// cleared when the walk is dropped or a switch completes.
    /// </summary>
    bool moving_to_block;

    /// <summary>
    /// Optional objects that are shown (Activate) and hidden (Deactivate) on each camera switch.
    /// </summary>
    public GameObject Activate;
    public GameObject Deactivate;

    /// <summary>
    /// Hint texts per language, indexed by the Lang preference that UpdateLanguaje reads.
    /// </summary>
    public string[] hintDestination = new string[2];

    /// <summary>
    /// Texts per language for clicks on an inactive block; an empty entry shows nothing.
    /// </summary>
    public string[] mensajeNegativo = new string[2];

    /// <summary>
    /// Current language index, refreshed from PlayerPrefs before each indexed read.
    /// </summary>
    int idioma;

    //Hint
    public GameObject hint;

    //Dialogues
    public GameObject globeInteraction;
    /// <summary>
    /// Cached balloon images, set each time LocateBalloon runs.
    /// </summary>
    Image globoDer, globoBottonIzq, globoBottonDer;
    

    /// <summary>
    /// Shows text in the first balloon whose projected position lies on screen and keeps it up
    /// until the player starts moving. The activeGlobeder argument is not read.
    /// </summary>
    IEnumerator LocateBalloon(string text, bool activeGlobeder)
    {
        // Uses entries 0, 2 and 3 of every Image under globeInteraction, inactive ones included,
        // so the hierarchy's order decides which image is which balloon.
        Image[] globes = globeInteraction.GetComponentsInChildren<Image>(true);
        globoDer = globes[0];
        globoBottonDer = globes[2];
        globoBottonIzq = globes[3];

        globeInteraction.SetActive(true);

        Vector3 positionPlayerCamera = Vector3.zero;

        globoDer.gameObject.SetActive(true);
        globoBottonDer.gameObject.SetActive(true);
        globoBottonIzq.gameObject.SetActive(true);

        // Each anchor is projected through the main camera, so the balloon sits over the player's
        // spot on screen.
        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayer.position);
        globoDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerLeft.position);
        globoBottonIzq.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerRigth.position);
        globoBottonDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

        // Order of preference is right, then bottom-left, then bottom-right; the chosen balloon
        // gets the text, and the other two are cleared and hidden.
        if (SceneManager.IsinsideScreen(globoDer.gameObject))
        {
            globoDer.GetComponentInChildren<Text>().text = text;

            globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
            globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;

            globoBottonDer.gameObject.SetActive(false);
            globoBottonIzq.gameObject.SetActive(false);
        }
        else if (SceneManager.IsinsideScreen(globoBottonIzq.gameObject))
        {
            globoBottonIzq.GetComponentInChildren<Text>().text = text;

            globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;
            globoDer.GetComponentInChildren<Text>().text = string.Empty;

            globoBottonDer.gameObject.SetActive(false);
            globoDer.gameObject.SetActive(false);
        }
        else if (SceneManager.IsinsideScreen(globoBottonDer.gameObject))
        {
            globoBottonDer.GetComponentInChildren<Text>().text = text;

            globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
            globoDer.GetComponentInChildren<Text>().text = string.Empty;

            globoBottonIzq.gameObject.SetActive(false);
            globoDer.gameObject.SetActive(false);
        }
        else
        {
            // No anchor is on screen, so the whole group is hidden, and the wait loop below ends
            // on its first check.
            Debug.Log("Dont Place to put Globes");
            globoDer.gameObject.SetActive(false);
            globoBottonDer.gameObject.SetActive(false);
            globoBottonIzq.gameObject.SetActive(false);

            globeInteraction.SetActive(false);
        }


        SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();

        // Because of this half-second wait, movement in the first 0.5 s does not close the
        // balloon.
        yield return new WaitForSeconds(.5f);

        // Polls once per frame; the balloon closes when Player_Movement reports on_move, or when
        // something else deactivates globeInteraction, as OnMouseDown and Teleport do.
        while (globeInteraction.activeSelf)
        {
            if (SceneManager.Player.GetComponent<Player_Movement>().on_move && globeInteraction.activeSelf)
            {
                globoDer.gameObject.SetActive(false);
                globoBottonDer.gameObject.SetActive(false);
                globoBottonIzq.gameObject.SetActive(false);

                globeInteraction.SetActive(false);
            }

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Swaps the view from whichever of point1 and point2 is active to the other one and sends the
    /// player walking to the matching begin point. That point's ChangeCamera is armed, so arriving
    /// there wakes the game and clears on_block. If neither point is active, only the shared steps
    /// run: the flags, Activate and Deactivate, the cursor, the collider and the optional
    /// self-disable.
    /// </summary>
    void CambioCamaraPlace()
    {
        string activePoint = MainCamera.GetComponent<DataCamera>().activePoint;

        GameObject player = SceneManager.Player;
        // on_block stays true until the armed ChangeCamera clears it, and while it is set
        // OnTriggerEnter ignores entries.
        player.GetComponent<Player_Movement>().on_block = true;
        SceneManager.isGlobeInformationActive = false;
        SceneManager.MenuInteraccion.SetActive(false);

        if (Activate)
        {
            Activate.SetActive(true);
        }
        if (Deactivate)
        {
            Deactivate.SetActive(false);
        }

        // For example, if activePoint equals point1.name, point2 becomes the view and the player
        // heads to beginPoint2; the else branch is the mirror case.
        if (point1.name == activePoint)
        {
            point2.GetComponent<Camera>().enabled = true;
            point1.GetComponent<Camera>().enabled = false;
            UI_Manager.Instance.MainCamera = point2;
            DataCamera.Intance.activePoint = point2.name;
            point2.GetComponent<CameraEffects>().ActivateEffects();
            //audio managment
            if (Music_Player.Instance.Current_Clip_Pos != point2.GetComponent<Ambient_Player>().play_audio_clip)
            {
                Music_Player.Instance.Current_Clip_Pos = point2.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(point2.GetComponent<Ambient_Player>().play_audio_clip);
            }
                // The ambient of the viewpoint being left stops and the new one's plays even when
                // the music clip did not change.
                point1.GetComponent<Ambient_Player>().Stop();
                point2.GetComponent<Ambient_Player>().Play();
            MainCamera.transform.position = point2.transform.position;
            MainCamera.transform.rotation = point2.transform.rotation;
            MainCamera.GetComponent<Camera>().fieldOfView = point2.GetComponent<Camera>().fieldOfView;
            //Esto es para que cuando la camara cambie 
            player.GetComponent<Player_Movement>().activa = point2.GetComponent<Camera>();
            player.GetComponent<Player_Movement>().MoveTo(beginPoint2.transform.position);
            // Arming the destination trigger makes arrival at beginPoint2 run GameAwake once; the
            // parent is activated so that the trigger is present in the scene.
            beginPoint2.GetComponent<ChangeCamera>().active = true;
            beginPoint2.transform.parent.gameObject.SetActive(true);
        }
        else if (point2.name == activePoint)
        {
            point2.GetComponent<Camera>().enabled = false;
            point1.GetComponent<Camera>().enabled = true;
            UI_Manager.Instance.MainCamera = point1;
            DataCamera.Intance.activePoint = point1.name;
            point1.GetComponent<CameraEffects>().ActivateEffects();
            //audio managment
            if (Music_Player.Instance.Current_Clip_Pos != point1.GetComponent<Ambient_Player>().play_audio_clip)
            {
                Music_Player.Instance.Current_Clip_Pos = point1.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(point1.GetComponent<Ambient_Player>().play_audio_clip);
            }
            point2.GetComponent<Ambient_Player>().Stop();
            point1.GetComponent<Ambient_Player>().Play();
            MainCamera.transform.position = point1.transform.position;
            MainCamera.transform.rotation = point1.transform.rotation;
            MainCamera.GetComponent<Camera>().fieldOfView = point1.GetComponent<Camera>().fieldOfView;
            player.GetComponent<Player_Movement>().activa = point1.GetComponent<Camera>();
            player.GetComponent<Player_Movement>().MoveTo(beginPoint1.transform.position);
            beginPoint1.GetComponent<ChangeCamera>().active = true;
            beginPoint1.transform.parent.gameObject.SetActive(true);
        }
        // Resets the cursor whether or not a point matched.
        Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);

        // Turns the block back into a solid collider after Update made it a trigger for a walk-in.
        gameObject.GetComponent<BoxCollider>().isTrigger = false;

        if(auto_deactivate)
            gameObject.SetActive(false);

        moving_to_block = false;
    }

    /// <summary>
    /// Performs the same swap as CambioCamaraPlace, but closes any open balloon, warps the player's
    /// NavMeshAgent onto the begin point instead of walking it there, and turns the player toward
    /// the new viewpoint camera.
    /// </summary>
    void Teleport()
    {
        string activePoint = MainCamera.GetComponent<DataCamera>().activePoint;

        GameObject player = SceneManager.Player;

        player.GetComponent<Player_Movement>().on_block = true;
        SceneManager.isGlobeInformationActive = false;
        SceneManager.MenuInteraccion.SetActive(false);

        if(globeInteraction.activeSelf)
        {
            globeInteraction.SetActive(false);
        }
        if (Activate)
        {
            Activate.SetActive(true);
        }
        if (Deactivate)
        {
            Deactivate.SetActive(false);
        }

        if (point1.name == activePoint)
        {
            point2.GetComponent<Camera>().enabled = true;
            point1.GetComponent<Camera>().enabled = false;
            UI_Manager.Instance.MainCamera = point2;
            DataCamera.Intance.activePoint = point2.name;
            point2.GetComponent<CameraEffects>().ActivateEffects();
            //audio managment
            if (Music_Player.Instance.Current_Clip_Pos != point2.GetComponent<Ambient_Player>().play_audio_clip)
            {
                Music_Player.Instance.Current_Clip_Pos = point2.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(point2.GetComponent<Ambient_Player>().play_audio_clip);
            }
            point1.GetComponent<Ambient_Player>().Stop();
            point2.GetComponent<Ambient_Player>().Play();
            MainCamera.transform.position = point2.transform.position;
            MainCamera.transform.rotation = point2.transform.rotation;
            MainCamera.GetComponent<Camera>().fieldOfView = point2.GetComponent<Camera>().fieldOfView;
            //Esto es para que cuando la camara cambie 
            player.GetComponent<Player_Movement>().activa = point2.GetComponent<Camera>();
            // The agent is stopped, warped, sent to the spot it now stands on and stopped again,
            // which leaves it at rest on beginPoint2.
            player.GetComponent<Player_Movement>().StopAgentMovement();
            player.GetComponent<NavMeshAgent>().Warp(beginPoint2.transform.position);
            player.GetComponent<Player_Movement>().MoveTo(beginPoint2.transform.position);
            player.GetComponent<Player_Movement>().StopAgentMovement();
            // The player turns to face the new viewpoint camera.
            player.transform.LookAt(point2.transform.position);
            beginPoint2.GetComponent<ChangeCamera>().active = true;
            beginPoint2.transform.parent.gameObject.SetActive(true);
        }
        else if (point2.name == activePoint)
        {
            point2.GetComponent<Camera>().enabled = false;
            point1.GetComponent<Camera>().enabled = true;
            UI_Manager.Instance.MainCamera = point1;
            DataCamera.Intance.activePoint = point1.name;
            point1.GetComponent<CameraEffects>().ActivateEffects();
            //audio managment
            if (Music_Player.Instance.Current_Clip_Pos != point1.GetComponent<Ambient_Player>().play_audio_clip)
            {
                Music_Player.Instance.Current_Clip_Pos = point1.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(point1.GetComponent<Ambient_Player>().play_audio_clip);
            }
            point2.GetComponent<Ambient_Player>().Stop();
            point1.GetComponent<Ambient_Player>().Play();
            MainCamera.transform.position = point1.transform.position;
            MainCamera.transform.rotation = point1.transform.rotation;
            MainCamera.GetComponent<Camera>().fieldOfView = point1.GetComponent<Camera>().fieldOfView;
            player.GetComponent<Player_Movement>().activa = point1.GetComponent<Camera>();
            player.GetComponent<Player_Movement>().StopAgentMovement();
            player.GetComponent<NavMeshAgent>().Warp(beginPoint1.transform.position);
            player.GetComponent<Player_Movement>().MoveTo(beginPoint1.transform.position);
            player.GetComponent<Player_Movement>().StopAgentMovement();
            player.transform.LookAt(point1.transform.position);
            beginPoint1.GetComponent<ChangeCamera>().active = true;
            beginPoint1.transform.parent.gameObject.SetActive(true);
        }
        // From here on, the shared clean-up is the same as in CambioCamaraPlace.
        Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);
            
        gameObject.GetComponent<BoxCollider>().isTrigger = false;

        if(auto_deactivate)
            gameObject.SetActive(false);

        moving_to_block = false;
    }

    /// <summary>
    /// Places the player after a scene load. Iniciar makes point1 the active viewpoint and returns
    /// its Camera, the main camera takes on point1's pose and field of view, and the agent is
    /// warped to beginPoint1. Nothing happens when point1 is unassigned, but point2 must be
    /// assigned because its ambient is stopped.
    /// </summary>
    public void CargaLavel()
    {
			GameObject player = SceneManager.Player;
			if (point1 != null) {
				point1.GetComponent<Camera> ().enabled = true;
				UI_Manager.Instance.MainCamera = point1;
				// Iniciar has already set Current_Clip_Pos to point1's clip when it finds point1
				// by name, so the music check below then sees no change.
				Camera isActiva = DataCamera.Intance.Iniciar (point1.name);

                if (Music_Player.Instance.Current_Clip_Pos != point1.GetComponent<Ambient_Player>().play_audio_clip){ 
                Music_Player.Instance.Current_Clip_Pos = point1.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(point1.GetComponent<Ambient_Player>().play_audio_clip);
               }
                point2.GetComponent<Ambient_Player>().Stop();
                point1.GetComponent<Ambient_Player>().Play();
				DataCamera.Intance.gameObject.transform.position = point1.transform.position;
				DataCamera.Intance.gameObject.transform.rotation = point1.transform.rotation;

				DataCamera.Intance.GetComponent<Camera> ().fieldOfView = point1.GetComponent<Camera> ().fieldOfView;
				// Warp moves the agent straight to beginPoint1 without a path.
				player.GetComponent<NavMeshAgent> ().Warp (beginPoint1.transform.position);
				// Player_Movement.activa becomes whatever Iniciar returned, which is null if the
				// name lookup failed.
				player.GetComponent<Player_Movement> ().activa = isActiva;
				Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);
			}
    }

    /// <summary>
    /// Shows both begin-point meshes for parametro 1; any other value hides them and sets state to
    /// 0.
    /// </summary>
    public void changeState(int parametro)
    {
        if (parametro == 1)
        {
            state = 1;
            beginPoint1.GetComponent<MeshRenderer>().enabled = true;
            beginPoint2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            state = 0;
            beginPoint1.GetComponent<MeshRenderer>().enabled = false;
            beginPoint2.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    // Use this for initialization
    void Start ()
    {
				
        // Relies on DataCamera's Awake having already set Intance.
        MainCamera = DataCamera.Intance.gameObject;
        //Esto hace que me devuelve de escena
        if (tipo == 1 && DataCamera.Intance.blockLevel == transform.parent.name)
        {
            // Only the block whose parent name was stored before the load passes the check above.
            // It arms beginPoint1's ChangeLevel, places the player through CargaLavel and clears
            // blockLevel so that no other block repeats this.
            beginPoint1.GetComponent<ChangeLevel>().active = true;
            SceneManager.chargeType = 1;
            CargaLavel();
            DataCamera.Intance.blockLevel = string.Empty;
            SceneManager.GameAwake();
        }
     }

    // Update is called once per frame
    void Update ()
    {
        // Handles a lone click: once dclic_sensitivity has passed with no second click, the block
        // becomes a trigger and the player walks into it, which sets off OnTriggerEnter. For
        // example, a click at t = 10.0 is acted on in the first frame after t = 10.2.
        if (firs_click && Time.time - first_click_time > dclic_sensitivity && active)
        {
            firs_click = false;

            gameObject.GetComponent<BoxCollider>().isTrigger = true;
            Debug.Log("Click on: " + this.gameObject.name);
            // on_block is raised only around the MoveTo call and cleared before the walk, so
            // OnTriggerEnter accepts the arrival.
            SceneManager.Player.GetComponent<Player_Movement>().on_block = true;

            SceneManager.Player.GetComponent<Player_Movement>().MoveTo(this.gameObject.transform.position);

            SceneManager.Player.GetComponent<Player_Movement>().on_block = false;

            moving_to_block = true;
            
        }

        // If Player_Movement reports FirstClick during the walk, the block turns solid again and
        // the walk-in is dropped.
        if (moving_to_block && SceneManager.Player.GetComponent<Player_Movement>().FirstClick)
        {
            gameObject.GetComponent<BoxCollider>().isTrigger = false;
            moving_to_block = false;
        }
    }

    /// <summary>
    /// A first click starts the double-click timer, and a second one within dclic_sensitivity runs
    /// the action at once: tipo 2 always teleports whatever warp says, and tipo 1 loads levelName.
    /// Clicks count only when one of the two points is active, the Interaccion preference is 0 and
    /// no inventory drag or mission editing is in progress.
    /// </summary>
    void OnMouseDown()
    {
        string activePoint = MainCamera.GetComponent<DataCamera>().activePoint;

        int interaccion = PlayerPrefs.GetInt("Interaccion");
        SceneManager.isGlobeInformationActive = false;
        SceneManager.MenuInteraccion.SetActive(false);
        if (globeInteraction.activeSelf)
        {
            globeInteraction.SetActive(false);
        }

        if (point1.name == activePoint  || point2.name == activePoint)
        {
            if (interaccion == 0 && !InvScript.intance.dragedIcon && !MissionScript.Instance.delete_mission && !MissionScript.Instance.write_mission && !MissionScript.Instance.write_List_missions && !MissionScript.Instance.delete_List_missions)
            {
                if (!firs_click && active)
                {
                    // For example, a first click at 5.00 s followed by a second at 5.15 s is under
                    // 0.2 s and accepted; without a second click, Update acts after 5.20 s.
                    first_click_time = Time.time;
                    firs_click = true;
                   
                }
                else if(Time.time - first_click_time < dclic_sensitivity && active)
                {
                    firs_click = false;

                    #region Click Accepted Actions

                    //Mission Hits
                    if (CumpleMission)
                    {
                        // Mission and objective events fire before the action, as they also do on
                        // the trigger path.
                        GEHandler.CompleteMission.Try(numberMission);
                    }
                    //Objective Hits
                    if (CumpleHito)
                    {
                        GEHandler.ExecuteHito.Try(numberHito);
                    }

                    #endregion

                    // Any accepted double click raises on_block, even when tipo matches neither
                    // branch.
                    SceneManager.Player.GetComponent<Player_Movement>().on_block = true;

                    if (tipo == 2)
                    {
                        Teleport();
                    }
                    else if (tipo == 1)
                    {
                        //Esto cambia el level con el click NO CON COLLIDER
                        DataCamera.Intance.blockLevel = transform.parent.name;
                        // blockLevel is set above, so that in the next scene the StateBlock whose
                        // parent has this name takes the arrival path in Start; the game is put to
                        // sleep and saved before LoadScene.
                        SceneManager.sceneToLoad = levelName;
                        if (point1 && point1.GetComponent<Camera>().enabled)
                        {
                            point1.GetComponent<Camera>().enabled = false;
                        }
                        SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
                        SceneManager.GameSleep();
                        SceneManager.Salvar(1);
                        SceneManager.LoadScene(levelName);
                        
    					}

                }
                else if (!active)
                {
                    // An inactive block answers the click with mensajeNegativo in the current
                    // language when that entry is not empty.
                    UpdateLanguaje();

                    if (mensajeNegativo[idioma].Length > 0)
                    {
                        SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
                        StartCoroutine(LocateBalloon(mensajeNegativo[idioma], true));
                    }
                }

                

            }
        }

    }

    /// <summary>
    /// While hovering, shows this block's cursor when mouse button 0 is not held and one of its
    /// points is active, and writes the hint text for the current language each frame; no mission
    /// editing may be in progress.
    /// </summary>
    void OnMouseOver()
    {
        int interaccion = PlayerPrefs.GetInt("Interaccion");
        if (!MissionScript.Instance.delete_mission && !MissionScript.Instance.write_mission && !MissionScript.Instance.write_List_missions && !MissionScript.Instance.delete_List_missions)
        {
            if (interaccion == 0 && !InvScript.intance.dragedIcon)
            {
                string activePoint = MainCamera.GetComponent<DataCamera>().activePoint;
                if (!Input.GetMouseButton(0))
                {
                    if (point1.name == activePoint || point2.name == activePoint)
                    {
                        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
                    }
                }
            }


            // The Length check does not bound idioma, which comes straight from the Lang
            // preference.
            if(hint != null && hintDestination.Length > 0)
            {
                UpdateLanguaje();
                hint.GetComponent<Text>().text = hintDestination[idioma];
                
            }
        }
    }

    /// <summary>
    /// Restores the normal cursor and clears the hint.
    /// </summary>
    void OnMouseExit()
    {
        Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);
        if (hint != null)
            hint.GetComponent<Text>().text = string.Empty; 
    }

    /// <summary>
    /// Handles walk-in entry; any collider counts, since other is not checked. Entries are ignored
    /// while on_block is set or during an inventory drag or mission editing. tipo 2 switches
    /// cameras by walking or warping according to warp, and tipo 1 loads levelName the same way a
    /// double click does.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (active && !SceneManager.Player.GetComponent<Player_Movement>().on_block && !InvScript.intance.dragedIcon && !MissionScript.Instance.delete_mission && !MissionScript.Instance.write_mission && !MissionScript.Instance.write_List_missions && !MissionScript.Instance.delete_List_missions)
        {
            SceneManager.isGlobeInformationActive = false;
            SceneManager.MenuInteraccion.SetActive(false);
            {
                if (tipo == 2)
                {
                    if (CumpleMission)
                    {
                        GEHandler.CompleteMission.Try(numberMission);
                    }
                    if (CumpleHito)
                    {
                        GEHandler.ExecuteHito.Try(numberHito);
                    }

                    if (!warp)
                        CambioCamaraPlace();
                    else
                        Teleport();
                }
                else if (tipo == 1)
                {
                    if (CumpleMission)
                    {
                        GEHandler.CompleteMission.Try(numberMission);
                    }
                    if (CumpleHito)
                    {
                        GEHandler.ExecuteHito.Try(numberHito);
                    }
                    DataCamera.Intance.blockLevel = transform.parent.name;
                    SceneManager.sceneToLoad = levelName;
                    if (point1 && point1.GetComponent<Camera>().enabled)
                    {
                        point1.GetComponent<Camera>().enabled = false;
                    }
                    SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
                    SceneManager.GameSleep();
                    SceneManager.Salvar(1);
                    SceneManager.LoadScene(levelName);
                }
            }
        }
       
    }

    /// <summary>
    /// Reads the Lang preference, which is 0 if it was never saved, as the index into the message
    /// arrays.
    /// </summary>
    private void UpdateLanguaje()
    {
        idioma = PlayerPrefs.GetInt("Lang");
    }

}
