/*
 * Keeps an on/off state for a viewpoint camera: changeState(1) enables the attached Camera and any
 * other value disables it, while Start resets state to 0 and shows the normal cursor.
 */
using UnityEngine;
using static Manager;

public class StatePoint : MonoBehaviour
{

    public int state;
    // Use this for initialization
    void Start ()
    {
        state = 0;
        Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);
        Cursor.visible = true;
    }

    public void changeState(int parametro)
    {

        Camera cam = gameObject.GetComponent<Camera>();
        if (parametro == 1)
        {
            state = 1;
            cam.enabled = true;
        }
        else
        {
            state = 0;
            cam.enabled = false;
        }
    }

    // Update is called once per frame
    void Update ()
    {

    }


}
