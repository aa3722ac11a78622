/*
 * Holds the single menu controller that survives scene loads. It switches the pause, map, options,
 * credits and tutorial panels on and off together with blur, vignette and a black background.
 * PauseGame and ShowTutorial freeze time through Time.timeScale = 0.
 * SceneManager.current_active_menu tracks which panel is open.
 */
using UnityEngine;

using static Manager;


public class UI_Manager : GEMS.GameEventListener
{
    public static UI_Manager Instance;

    public GameObject Main_Camera;
    public GameObject Black_Background;
    public GameObject Pause_Menu;
    public GameObject Pause_Confirmation_Dialog;
    public GameObject Map_Menu;
    public GameObject Credits_Menu;
    public GameObject Options_Menu;
    public GameObject Tutorial_Menu;
    /// <summary>
    /// Write-only; lets other code replace the camera whose effects the menus toggle.
    /// </summary>
    public GameObject MainCamera
    {
        set { Main_Camera = value; }
    }

    GameObject escena;

    /// <summary>
    /// The first instance becomes Instance and later copies are destroyed. DontDestroyOnLoad is
    /// applied to Instance's object, not necessarily this one.
    /// </summary>
    void Awake()
    {
        //Single Pattern
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(Instance.gameObject);
    }

    void Update()
    {
        // Unity treats destroyed objects as null, so after a scene change the object named "Scene"
        // is searched for again until one is found.
        if(!escena)
        {
            escena = GameObject.Find("Scene");
        }
    }

    /// <summary>
    /// true shows the map and false the pause menu. StopInteraction is invoked before time is
    /// frozen.
    /// </summary>
    public void PauseGame(bool show_map)
    {
        Instance.Main_Camera.GetComponent<Blur>().enabled = true;
        Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
        Black_Background.SetActive(true);

        if (show_map)
        {
            Map_Menu.SetActive(true);
        }

        else
        {
            Pause_Menu.SetActive(true);
        }

        GEHandler.StopInteraction.Try.Invoke();
        Time.timeScale = 0;
    }

    /// <summary>
    /// Removes the overlay effects only when the pause menu is not open and a camera is set; the
    /// active menu stays set once finish_game is true. While the pause menu is open, it is recorded
    /// as the active menu instead.
    /// </summary>
    public void isPaused()
    {
        if (!Instance.Pause_Menu.activeSelf)
        {
            if (Instance.Main_Camera)
            {
                Instance.Main_Camera.GetComponent<Blur>().enabled = false;
                Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = false;
                Instance.Black_Background.SetActive(false);
                if (!SceneManager.finish_game)
                {
                    SceneManager.current_active_menu = null;
                }
            }
        }
        else
        {
            SceneManager.current_active_menu = Instance.Pause_Menu;
        }
    }

    public void ShowOptions()
    {
        if (!Instance.Options_Menu.activeSelf)
        {
            Instance.Main_Camera.GetComponent<Blur>().enabled = true;
            Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
            Instance.Black_Background.SetActive(true);
            Instance.Options_Menu.SetActive(true);
            SceneManager.current_active_menu = Instance.Options_Menu;
        }
    }

    /// <summary>
    /// true hides the scene objects and overlay, shows credits, hides the cursor, plays clip 1, and
    /// stops ambient sound outside "Menus". false reverses this and plays Current_Clip_Pos in a
    /// level or clip 0 in "Menus".
    /// </summary>
    public void ShowCredits(bool enabled)
    {
        if (SceneManager.Scene)
        {
            SceneManager.Scene.SetActive(false);
        }

        if (enabled)
        {
            if (escena)
            {
                escena.SetActive(false);
            }
            Instance.Main_Camera.GetComponent<Blur>().enabled = false;
            Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = false;
            Instance.Black_Background.SetActive(false);
            Instance.Credits_Menu.SetActive(true);
            Cursor.visible = false;
         
            Music_Player.Instance.Play(1);

            if(SceneManager.current_level != "Menus")
            {
                // The ambient player is looked up under "Cameras/" plus
                // DataCamera.Intance.activePoint.
                GameObject.Find("Cameras/" + DataCamera.Intance.activePoint).GetComponent<Ambient_Player>().Stop();
            }
        }
        else
        {
            if (SceneManager.Scene)
            {
                SceneManager.Scene.SetActive(true);
            }
            if (escena)
            {
                escena.SetActive(true);
            }
            Instance.Main_Camera.GetComponent<Blur>().enabled = true;
            Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
            Instance.Black_Background.SetActive(true);
            Instance.Credits_Menu.SetActive(false);
            Cursor.visible = true;
            
            if(SceneManager.current_level != "Menus")
            {
                Music_Player.Instance.Play(Music_Player.Instance.Current_Clip_Pos);
            }
            else
            {
                Music_Player.Instance.Play(0);
            }

            if(SceneManager.current_level != "Menus")
            {
                GameObject.Find("Cameras/" + DataCamera.Intance.activePoint).GetComponent<Ambient_Player>().Play();
            }
        }
    }

    public void ShowTutorial()
    {
        // Does nothing if the tutorial is already open or no camera is set.
        if (!Instance.Tutorial_Menu.activeSelf && Instance.Main_Camera)
        {
            Instance.Main_Camera.GetComponent<Blur>().enabled = true;
            Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
            Instance.Black_Background.SetActive(true);
            Instance.Tutorial_Menu.SetActive(true);
            GEHandler.StopInteraction.Try.Invoke();
            Time.timeScale = 0;

            // Besides freezing time, calls SceneManager.GameSleep and plays menu effect 0.
            SceneManager.GameSleep();
            GetComponent<Menus_FX>().Play(0);
            SceneManager.current_active_menu = Instance.Tutorial_Menu;
        }
    }

    /// <summary>
    /// Applies only the overlay effects, without opening a panel or pausing.
    /// </summary>
    public void ShowMenu()
    {
        Instance.Main_Camera.GetComponent<Blur>().enabled = true;
        Instance.Main_Camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
        Instance.Black_Background.SetActive(true);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
