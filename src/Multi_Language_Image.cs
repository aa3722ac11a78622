/*
 * Each time it is enabled, shows one loading object and hides the other, based on "Lang". 0 or a
 * missing key gives loading_es, 1 gives loading_en, and other values change nothing.
 */
using UnityEngine;

public class Multi_Language_Image : MonoBehaviour
{
    public GameObject loading_es;
    public GameObject loading_en;

    void OnEnable()
    {
        Update_Image_Language();
    }

    void Update_Image_Language()
    {
        if (PlayerPrefs.GetInt("Lang") == 0 && !loading_es.activeSelf)
        {
            loading_en.SetActive(false);
            loading_es.SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Lang") == 1 && !loading_en.activeSelf)
        {
            loading_es.SetActive(false);
            loading_en.SetActive(true);
        }
    }
}
