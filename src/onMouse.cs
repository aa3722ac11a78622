/*
 * Pointer enter and exit handlers for a menu button. Each handler reports the button's name, or an
 * empty string on exit, to the InfoMenuInteraction above it. Unless the first active image is
 * named ImageInactive, it also flips the active state of the other child images.
 */
using UnityEngine;
using UnityEngine.UI;

public class onMouse : MonoBehaviour
{
    bool onMouseUp;

    public void OnEnterMouse()
    {
        onMouseUp = false;
        // The search starts at this object, so index 0 is this object's own Image when it has one.
        // At least one active Image is needed.
        Image[] boton = GetComponentsInChildren<Image>();
        GetComponentInParent<InfoMenuInteraction>().setAccion(GetComponent<Button>().name);
        if (boton[0].name != "ImageInactive")
        {
            // Passing true includes inactive images, so hidden ones are shown and shown ones are
            // hidden. The matching flip on exit restores the original set.
            Image[] list = GetComponentsInChildren<Image>(true);
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].name != "ImageInactive")
                {
                    if (list[i].gameObject.activeSelf)
                        list[i].gameObject.SetActive(false);
                    else
                        list[i].gameObject.SetActive(true);
                }
            }

        }

    }
    public void OnExitMouse()
    {

        Image[] boton = GetComponentsInChildren<Image>();
        GetComponentInParent<InfoMenuInteraction>().setAccion(string.Empty);
        if (boton[0].name != "ImageInactive")
        {
            Image[] list = GetComponentsInChildren<Image>(true);
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].name != "ImageInactive")
                {
                    if (list[i].gameObject.activeSelf)
                        list[i].gameObject.SetActive(false);
                    else
                        list[i].gameObject.SetActive(true);
                }
            }

        }
    }
    void OnUpMouse()
    {
        Debug.Log("entrooooooooooooooo");
    }
}
