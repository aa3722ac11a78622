using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Graphic : MonoBehaviour {

	public Slider quality;
	public Toggle fullscreen;
    public Text ScreenResolutionValue;

    private int position;

    private List<Resolution> resolutions = new List<Resolution>();

	void Start()
	{

		// Quality is saved one above the level, so 0 means never saved and the slider starts at 1.
		// Saved 3 gives level 2.
		if(PlayerPrefs.GetInt("Quality") == 0)
		{
			quality.value = 1;
		}else{
			quality.value = PlayerPrefs.GetInt("Quality")-1;
		}

        // Drops 1280x600 from the list; indices after a removed entry shift down by one, so the same
        // index is looked at again.
        resolutions.AddRange(Screen.resolutions);

        for (int j = 0;j<resolutions.Count;j++)
        {
            if (resolutions[j].width == 1280)
            {
                if (resolutions[j].height == 600)
                {
                    resolutions.RemoveAt(j);
                    j--;
                }
            }
        }

        // The label starts at the current window size; a saved index replaces it below.
        ScreenResolutionValue.text = Screen.width.ToString()+"x"+Screen.height.ToString();

        //Poner la resolucion anterior
        if (PlayerPrefs.GetInt("CRP")== 0 || PlayerPrefs.GetInt("CRP") >= resolutions.Count)
        {
            // CRP holds the list index of the chosen resolution; 0 counts as unset, and so does an
            // index past this device's list, so the current size is searched and saved.
            for (int i = 0; i < resolutions.Count; i++)
            {
                if (resolutions[i].width == Screen.width)
                {
                    if (resolutions[i].height == Screen.height)
                    {
                        position = i;
                        PlayerPrefs.SetInt("CRP", position);
                        break;
                    }
                }
            }
        }else{
            // The saved index must still fit this device's resolution list.
            position = PlayerPrefs.GetInt("CRP");
            ScreenResolutionValue.text = resolutions[position].width+"x"+resolutions[position].height;
        }

		if (Screen.fullScreen) {
			fullscreen.isOn = true;
		} else {
			fullscreen.isOn = false;
		}

	}

	public void FullScreen()
	{
		if (fullscreen.isOn) {
			Screen.fullScreen = true;
		} else {
			Screen.fullScreen = false;
		}
	}

    /// <summary>
    /// Cambiar de resolucion hacia arriba
    /// </summary>
    public void ResolutionUp()
    {
        // Steps within the list ends, saves the index, then applies it.
        if(position<resolutions.Count-1)
        {
            position++;
            ScreenResolutionValue.text = resolutions[position].width + "x" + resolutions[position].height;
            PlayerPrefs.SetInt("CRP", position);
            StartCoroutine(ChangeResolution());
        }
    }

    /// <summary>
    /// Cambiar de resolucion hacia abajo
    /// </summary>
    public void ResolutionDown()
    {
        if(position>0)
        {
            position--;
            ScreenResolutionValue.text = resolutions[position].width + "x" + resolutions[position].height;
            PlayerPrefs.SetInt("CRP", position);
            StartCoroutine(ChangeResolution());
        }
    }
    
    IEnumerator ChangeResolution()
    {
        // Windowed: applies the size as fullscreen, waits with time running because the wait is
        // scaled, then switches fullscreen off again.
        if(!Screen.fullScreen)
        {
            Screen.SetResolution(resolutions[position].width, resolutions[position].height, !Screen.fullScreen);
            float ctimescale = Time.timeScale;
            Time.timeScale = 1;
            yield return new WaitForSeconds(0.000001f);
            Time.timeScale = ctimescale;
            Screen.fullScreen = !Screen.fullScreen;
            StopCoroutine(ChangeResolution());
        }else{
            Screen.SetResolution(resolutions[position].width, resolutions[position].height, Screen.fullScreen);
            StopCoroutine(ChangeResolution());
        }
    }

    /// <summary>
    /// Cambiar la calidad
    /// </summary>
	public void ChangeQuality()
	{
		// The slider value is the quality level; true applies costly changes at once.
		QualitySettings.SetQualityLevel ((int)quality.value, true);
		PlayerPrefs.SetInt ("Quality", (int)quality.value+1);

        // Camera effects are re-applied only when the main camera has them.
        if (UI_Manager.Instance.Main_Camera.GetComponent<CameraEffects>())
        {
            UI_Manager.Instance.Main_Camera.GetComponent<CameraEffects>().ActivateEffects();
        }
	}
}
