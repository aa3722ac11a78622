/*
 * Picks a random hint for the loading screen. On Start, the name of sceneSelect chooses one of
 * three cases. The first HelpArray entry whose sceneName matches supplies a hint list, and one
 * item is picked at random. Lang 0 gives the Esp text and other values give Eng. The exception is
 * Campamento, which accepts only 1, so any other value there leaves the text as it was. Any other
 * scene leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Loading_Helper : MonoBehaviour {

	public Text helper;

    /// <summary>
    /// Each entry pairs a scene name with its hints, and each hint holds an Esp and an Eng text.
    /// </summary>
    public HelpMod[] HelpArray;

    private int idioma;
    

    private static Dictionary<string, int> bg;

    /// <summary>
    /// La escena que se va a ver como fondo del cargando
    /// </summary>
    public Scenes sceneSelect;


	void Start()
	{
        UpdateInfo();
	}

    private void UpdateInfo()
    {
        // Matches on the enum's name, so only these three scene names get a hint.
        switch (sceneSelect.ToString())
        {
            case "Campamento":
                for (int i = 0; i < HelpArray.Length; i++)
                {
                    if (HelpArray[i].sceneName == "Campamento")
                    {
                        if (PlayerPrefs.GetInt("Lang") == 0)
                        {
                            // Random.Range on ints excludes the upper bound, so a list of 5 hints
                            // yields an index from 0 to 4.
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Esp;
                        }
                        else if (PlayerPrefs.GetInt("Lang") == 1)
                        {
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Eng;
                        }
                        // Only the first entry with a matching scene name is used.
                        break;
                    }
                }
                break;
            // Unlike Campamento, this case and LaKaka show English for any Lang value other than
            // 0.
            case "Bohio":
                for (int i = 0; i < HelpArray.Length; i++)
                {
                    if (HelpArray[i].sceneName == "Bohio")
                    {
                        if (PlayerPrefs.GetInt("Lang") == 0)
                        {
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Esp;
                        }
                        else
                        {
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Eng;
                        }
                        break;
                    }
                }
                break;
            case "LaKaka":
                for (int i = 0; i < HelpArray.Length; i++)
                {
                    if (HelpArray[i].sceneName == "LaKaka")
                    {
                        if (PlayerPrefs.GetInt("Lang") == 0)
                        {
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Esp;
                        }
                        else
                        {
                            helper.text = HelpArray[i].array[Random.Range(0, HelpArray[i].array.Length)].Eng;
                        }
                        break;
                    }
                }
                break;
            default:
                break;
        }
    }
}
