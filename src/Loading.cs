/*
 * Loads a scene as a persistent singleton. It first shows the "Cargando" scene, then loads the
 * target scene asynchronously and holds its activation while the progress bar fills. The scene is
 * then released at once, after a cinematic, or after a cinematic and the tutorial, and finally the
 * music, cursor and player are set up for that scene. LoadLevel is the entry point: it resets the
 * flags and starts doLoadLevel, whose nested loops are driven by enter, playCinematics and
 * tutorial. Set_AllowSceneActivation lets other code release the held scene.
 */
using UnityEngine;
using System.Collections;
using static Manager;
using GEMS;

public class Loading : GameEventListener {

	/// <summary>
	/// Set by the first instance to wake; duplicates destroy themselves in Awake.
	/// </summary>
	public static Loading Instance;

	/// <summary>
	/// Load progress from 0 to 1, passed to FillLoadImage each frame.
	/// </summary>
	public float Progress;

    public bool playCinematics;
    public bool tutorial;
   
    /// <summary>
    /// Keeps the outer polling loop of doLoadLevel running until the scene has been handed over.
    /// </summary>
    private bool enter;

    private AsyncOperation level;

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject);
		}
		// Uses Instance rather than this, so the surviving singleton is kept across scene loads.
		DontDestroyOnLoad (Instance.gameObject);
	}

    /// <summary>
    /// Carga el nivel
    /// </summary>
    public void LoadLevel(string levelName)
    {
        // The data camera renders only in the menu and loading scenes.
        if (levelName == "Menus" || levelName == "Cargando")
        {
            DataCamera.Intance.gameObject.GetComponent<Camera>().enabled = true;
        }
        else
        {
            DataCamera.Intance.gameObject.GetComponent<Camera>().enabled = false;
        }
        // The waits in doLoadLevel are scaled, so time has to run even when loading starts from a
        // paused menu.
        Time.timeScale = 1;
        enter = true;
        playCinematics = true;
        Cursor.visible = false;
        Music_Player.Instance.Stop();
        
        // Cancels any earlier load that is still waiting, so only one doLoadLevel runs at a time.
        StopAllCoroutines();
        StartCoroutine(doLoadLevel(levelName));
    }

	
	public IEnumerator doLoadLevel(string name)
	{

        //Reiniciar la barra de progreso
		Progress =0;

		// The loading scene is shown synchronously first; the half-second wait lets it appear
		// before the real load begins.
		Application.LoadLevel("Cargando");
	    
		yield return new WaitForSeconds(0.5f);
        
        //Cargar el nivel de juego de manera asincrona 
		level = Application.LoadLevelAsync(name);
        // With activation held, the async load stops at 0.9 progress and waits, which is the state
        // the loop below watches for.
        level.allowSceneActivation = false;

        while (enter)
        {
            Progress = level.progress;
            FillLoadImage.Instance.Fill(Progress);
            // 0.9 marks the finished but unactivated load, so the bar is shown full and the game
            // is woken.
            if (Progress == 0.9f)
            {
                //Esperar a que la barra este llena
                Progress = 1;
                FillLoadImage.Instance.Fill(Progress);

                //Prender el juego
                SceneManager.GameAwake();

                //Si estas en el men buscar la anmacion del inventario y la de las tareas para revisar que la anmacion se resete
                Animator inventory = SceneManager.Inventario.transform.FindChild("Menu").GetComponent<Animator>();
                // Until both inventory and tasks menus are back in Idle, this pass does nothing
                // more, and the outer loop repeats it (including GameAwake) next frame.
                Animator tasks = SceneManager.Tareas.transform.FindChild("Menu").GetComponent<Animator>();

                if (inventory.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Idle"))
                {
                    if (tasks.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Idle"))
                    {

                        yield return new WaitForSeconds(0.0001f);

                        enter = false;

                        // Apagar el juego hasta que se decida que va a suceder
                        SceneManager.GameSleep();

                        //Comprobar si el nivel reproduce cinematicas
                        if (SceneManager.ScenePlayCinematics(name))
                        {

                            // Pausar la musica
                            Music_Player.Instance.Stop();

                            //Play menu
                            if (SceneManager.finish_game && name == "Menus")
                            {
                                // The menu cinematic plays only once the game is finished and a
                                // level's cinematic only before that; any other case releases the
                                // scene without a cinematic.
                                CinematicsControl.instance.StartCinematic(name);
                            }
                            //Play escenario
                            else if (!SceneManager.finish_game && name != "Menus")
                            {
                                CinematicsControl.instance.StartCinematic(name);
                            }
                            else
                            {
                                playCinematics = false;
                                level.allowSceneActivation = true;
                            }

                            // Polls each frame until CinematicsControl reports the end, then shows
                            // the tutorial and releases the scene.
                            while (playCinematics)
                            {
                                if (CinematicsControl.instance.endCinematics)
                                {
                                    // Iniciar tutorial
                                    UI_Manager.Instance.ShowTutorial();
                                    tutorial = true;

                                    level.allowSceneActivation = true;
                                    playCinematics = false;

                                    // Waits until the tutorial panel is closed, then hides the
                                    // current menu, unpauses, wakes the game and plays Menus_FX
                                    // clip 0.
                                    while (tutorial)
                                    {
                                        if (!UI_Manager.Instance.Tutorial_Menu.activeSelf)
                                        {
                                            if (SceneManager.current_active_menu)
                                            {
                                                SceneManager.current_active_menu.SetActive(false);

                                            }

                                            UI_Manager.Instance.isPaused();
                                            Time.timeScale = 1f;
                                            SceneManager.GameAwake();

                                            FindObjectOfType<Manager>().gameObject.GetComponent<Menus_FX>().Play(0);
                                            tutorial = false;
                                        }
                                        yield return null;
                                    }

                                    //Antes de cargar en el menu de nuevo guardar la informacion
                                    if (name == "Bohio")
                                    {
                                        //Misiones
                                        SceneManager.OnAttempt_AddMission(0);
                                        // Each level adds its own mission and saves with its own
                                        // argument once its tutorial is done.
                                        SceneManager.Salvar(2);
                                    }
                                    else if (name == "Campamento")
                                    {
                                        //Misiones
                                        SceneManager.OnAttempt_AddMission(1);
                                        SceneManager.Salvar(0);
                                    }
                                    else if (name == "Menus" && SceneManager.finish_game)
                                    {
                                        // Returning to the menu after the finished game rolls the
                                        // credits, with them registered as the current menu.
                                        SceneManager.current_active_menu = UI_Manager.Instance.Credits_Menu;
                                        UI_Manager.Instance.MainCamera = SceneManager.Full_Main_Camera;
                                        DataCamera.Intance.gameObject.GetComponent<Credits>().Show(true);
                                    }

                                    CinematicsControl.instance.setEndCinematics();
                                }
                                yield return null;
                            }
                        }
                        else
                        {
                            // Scenes without cinematics are released straight away.
                            playCinematics = false;
                            level.allowSceneActivation = true;
                        }


                        yield return new WaitForSeconds(0.0005f);
                        

                        //Reproducir la musica correcta por nivel
                        if (name == "Menus")
                        {
                            // In the menu, music track 0 plays, the cursor comes back and the
                            // player is hidden while the game sleeps.
                            Music_Player.Instance.Play(0);
                            Music_Player.Instance.Current_Clip_Pos = -1;
                            Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);
                            Cursor.visible = true;
                            SceneManager.Player.SetActive(false);
                            UI_Manager.Instance.isPaused();
                            SceneManager.GameSleep();
                        }
                        else
                        {

                            // In a level, interaction is enabled, the PlayInteraction event is
                            // raised and the player is shown and woken.
                            InvScript.intance.gameObject.GetComponent<CheckOutMenu>().interaccion = true;

                            //Hacer notar que estas jugando facilmente
                            GEHandler.PlayInteraction.Try();
                                
                            SceneManager.Player.SetActive(true);
                            SceneManager.GameAwake();
                        }

                        // Loading ends through enter being false, which stops the outer loop after
                        // this pass.
                        StopCoroutine(doLoadLevel(name));
                    }
                }

                
            }
            // Waits one frame between polls of the load progress.
            yield return null;
        }


	}

    /// <summary>
    /// Can only be used once doLoadLevel has started the async load, because that is where level is
    /// set.
    /// </summary>
    public void Set_AllowSceneActivation(bool active)
    {
        level.allowSceneActivation = active;
    }
}
