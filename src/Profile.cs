/*
 * Manages three named save slots shown as InputFields. Each slot's name is kept in PlayerPrefs
 * under "Profile 1" to "Profile 3", the selected slot is highlighted, and the active name is
 * passed to SceneManager.SetProfile. Start must run first, because it fills the color blocks the
 * other methods apply. current_profile and the "Current Profile" preference are 1-based and index
 * profile_list as current_profile - 1. Renaming runs in three steps: ChangeName clears the slot,
 * CanChangeName upper-cases the input, and SetName commits the name or restores the old one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using static Manager;

public class Profile : MonoBehaviour
{
    public GameObject Profile_Menu;
    public List<GameObject> profile_list;
    public Text current_profile_text;
    public Color highlighted_color;
    public GameObject exist_profile;
    public Menus_FX menu_fx;

    string old_text = string.Empty;
    int current_profile;
    /// <summary>
    /// Index 0 keeps the first slot's own colors; index 1 is the same block with its normal and
    /// highlighted colors set to highlighted_color.
    /// </summary>
    ColorBlock[] colors = new ColorBlock[2];
    bool setName;

    void Start()
    {
        colors[0] = profile_list[0].GetComponent<InputField>().colors;
        colors[1] = profile_list[0].GetComponent<InputField>().colors;
        colors[1].normalColor = highlighted_color;
        colors[1].highlightedColor = highlighted_color;

        // An empty stored name means the slot was never saved, so the label's current text is
        // stored. Otherwise the label's Multi_Language is disabled so it cannot overwrite the
        // stored name.
        if (PlayerPrefs.GetString("Profile 1") == string.Empty)
        {
            PlayerPrefs.SetString("Profile 1", profile_list[0].GetComponentsInChildren<Text>(true)[0].text);
        }

        else
        {
            profile_list[0].GetComponentsInChildren<Multi_Language>(true)[0].enabled = false;
            profile_list[0].GetComponentsInChildren<Text>(true)[0].text = PlayerPrefs.GetString("Profile 1");
        }

        if (PlayerPrefs.GetString("Profile 2") == string.Empty)
        {
            PlayerPrefs.SetString("Profile 2", profile_list[1].GetComponentsInChildren<Text>(true)[0].text);
        }

        else
        {
            profile_list[1].GetComponentsInChildren<Multi_Language>(true)[0].enabled = false;
            profile_list[1].GetComponentsInChildren<Text>(true)[0].text = PlayerPrefs.GetString("Profile 2");
        }

        if (PlayerPrefs.GetString("Profile 3") == string.Empty)
        {
            PlayerPrefs.SetString("Profile 3", profile_list[2].GetComponentsInChildren<Text>(true)[0].text);
        }

        else
        {
            profile_list[2].GetComponentsInChildren<Multi_Language>(true)[0].enabled = false;
            profile_list[2].GetComponentsInChildren<Text>(true)[0].text = PlayerPrefs.GetString("Profile 3");
        }

        // GetInt returns 0 for a missing key, so 0 means no profile has been chosen yet, and slot
        // 1 is selected and saved. A stored value must be 1 to 3.
        if (PlayerPrefs.GetInt("Current Profile") == 0)
        {
            current_profile = 1;
            PlayerPrefs.SetInt("Current Profile", current_profile);
            current_profile_text.text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
            profile_list[current_profile - 1].GetComponent<InputField>().colors = colors[1];
        }
        else
        {
            current_profile = PlayerPrefs.GetInt("Current Profile");
            current_profile_text.text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
            profile_list[current_profile - 1].GetComponent<InputField>().colors = colors[1];
        }

        profile_list[current_profile - 1].GetComponent<InputField>().Select();
        SceneManager.SetProfile(profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text, string.Empty);
    }

    /// <summary>
    /// profile is 1-based. The loop recolors the first three slots, giving only the chosen one
    /// colors[1]. old_text saves the slot's name before any rename so SetName can fall back to it.
    /// </summary>
    public void Curren_Profile(int profile)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i != profile - 1)
            {
                profile_list[i].GetComponent<InputField>().colors = colors[0];
            }
            else
            {
                profile_list[i].GetComponent<InputField>().colors = colors[1];
            }
        }

        current_profile = profile;
        PlayerPrefs.SetInt("Current Profile", current_profile);

        old_text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
        current_profile_text.text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
        SceneManager.SetProfile(current_profile_text.text, string.Empty);
    }

    /// <summary>
    /// When no rename is in progress, the field is cleared. During a rename the text is
    /// upper-cased, so "abc" becomes "ABC".
    /// </summary>
    public void CanChangeName()
    {
        if (!setName)
        {
            profile_list[current_profile - 1].GetComponent<InputField>().text = string.Empty;
        }

        else
        {
            profile_list[current_profile - 1].GetComponent<InputField>().text = profile_list[current_profile - 1].GetComponent<InputField>().text.ToUpper();
        }
    }

    /// <summary>
    /// Multi_Language is disabled first so the language text cannot return over the cleared label.
    /// setName switches CanChangeName from clearing to upper-casing.
    /// </summary>
    public void ChangeName()
    {
        profile_list[current_profile - 1].GetComponentsInChildren<Multi_Language>(true)[0].enabled = false;
        setName = true;
        profile_list[current_profile - 1].GetComponent<InputField>().Select();
        profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text = string.Empty;
        profile_list[current_profile - 1].GetComponent<InputField>().text = string.Empty;
    }

    public void SetName()
    {
        bool repeat = false;
        setName = false;
        // Without the true flag only active Text children are returned. The code expects two: the
        // saved-name label at 0 and the typed text at 1. With any other count, nothing beyond
        // resetting setName happens.
        Text[] texts_array = profile_list[current_profile - 1].GetComponentsInChildren<Text>();

        // A name already shown on another slot counts as a repeat. The comparison is exact, so
        // letter case and spaces matter.
        for (int i = 0; i < profile_list.Count; i++)
        {
            Text[] slot_texts = profile_list[i].GetComponentsInChildren<Text>(true);

            if (texts_array.Length == 2 && slot_texts[0].text == texts_array[1].text && i != current_profile - 1)
            {
                repeat = true;
                break;
            }
        }

        if (texts_array.Length == 2)
        {
            if (!repeat)
            {
                // A name made only of spaces is rejected: "   " becomes empty after the spaces are
                // removed, so the label goes back to old_text.
                if (texts_array[1].text.Replace(" ", string.Empty) != string.Empty)
                {
                    texts_array[0].text = texts_array[1].text;
                }
                else
                {
                    texts_array[0].text = old_text;
                }
            }
            else
            {
                // On a repeat, the old name is restored, the field is cleared, effect 1 plays, and
                // exist_profile opens as the active menu.
                texts_array[0].text = old_text;
                texts_array[1].text = string.Empty;
                profile_list[current_profile - 1].GetComponent<InputField>().text = string.Empty;
                menu_fx.Play(1);
                exist_profile.SetActive(true);
                SceneManager.Current_Active_Menu = exist_profile;
            }

            // Stores whatever name the label now shows, new or restored, under the matching
            // Profile key.
            switch (current_profile)
            {
                case 1:
                    PlayerPrefs.SetString("Profile 1", profile_list[0].GetComponentsInChildren<Text>(true)[0].text);
                    break;

                case 2:
                    PlayerPrefs.SetString("Profile 2", profile_list[1].GetComponentsInChildren<Text>(true)[0].text);
                    break;

                case 3:
                    PlayerPrefs.SetString("Profile 3", profile_list[2].GetComponentsInChildren<Text>(true)[0].text);
                    break;
            }

            current_profile_text.text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
            // Only here is the previous name passed as the second argument; the other callers pass
            // an empty string.
            SceneManager.SetProfile(profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text, old_text);
        }
    }

    public void Erase()
    {
        // Removes the selected profile's save.
        SceneManager.RemoveProfile(profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text);
        // Re-enabling Multi_Language runs its OnEnable while its object is active. That puts the
        // language's default text back on the label before the label is stored below.
        profile_list[current_profile - 1].GetComponent<InputField>().text = string.Empty;
        profile_list[current_profile - 1].GetComponentsInChildren<Multi_Language>(true)[0].enabled = true;

        switch (current_profile)
        {
            case 1:
                PlayerPrefs.SetString("Profile 1", profile_list[0].GetComponentsInChildren<Text>(true)[0].text);
                break;

            case 2:
                PlayerPrefs.SetString("Profile 2", profile_list[1].GetComponentsInChildren<Text>(true)[0].text);
                break;

            case 3:
                PlayerPrefs.SetString("Profile 3", profile_list[2].GetComponentsInChildren<Text>(true)[0].text);
                break;
        }

        current_profile_text.text = profile_list[current_profile - 1].GetComponentsInChildren<Text>(true)[0].text;
        SceneManager.SetProfile(current_profile_text.text, string.Empty);
        profile_list[current_profile - 1].GetComponent<InputField>().Select();
    }
}
