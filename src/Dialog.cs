/*
 * Keeps the language toggles in step with the "Lang" pref, which stores the index of the chosen
 * toggle among all children, inactive ones included. Start ticks only the matching toggle (index 0
 * when the pref is unset). ChangeLanguage saves the first ticked index and raises update_language.
 */
using UnityEngine;
using UnityEngine.UI;
using static Manager;

public class Dialog : MonoBehaviour {

	public GameObject language_list;

	void Start()
	{
		Toggle[] toggles = language_list.GetComponentsInChildren<Toggle> (true);

		for (int i = 0; i < toggles.Length; i++)
		{
			if(PlayerPrefs.GetInt("Lang") == i)
			{
                language_list.GetComponentsInChildren<Toggle>(true)[i].isOn = true;
			}else{
                language_list.GetComponentsInChildren<Toggle>(true)[i].isOn = false;
			}
		}
	}

    public void ChangeLanguage()
    {
        Toggle[] toggles = language_list.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                PlayerPrefs.SetInt("Lang", i);
                SceneManager.update_language = true;
                break;
            }
        }
    }

}
