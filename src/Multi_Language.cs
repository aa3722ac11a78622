/*
 * Each time it is enabled, sets the sibling Text from the "Lang" preference. 0, which is also
 * returned when the key is missing, gives Spanish; 1 gives English; any other value leaves the
 * text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Multi_Language : MonoBehaviour
{
    [TextArea(5, 500)]
    public string Spanish;

    [TextArea(5, 500)]
    public string English;

    void OnEnable()
    {
        Update_Text_Language();
    }

    public void Update_Text_Language()
    {
        if (PlayerPrefs.GetInt("Lang") == 0 && gameObject.GetComponent<Text>().text != Spanish)
        {
            gameObject.GetComponent<Text>().text = Spanish;
        }

        else if (PlayerPrefs.GetInt("Lang") == 1 && gameObject.GetComponent<Text>().text != English)
        {
            gameObject.GetComponent<Text>().text = English;
        }
    }
}
