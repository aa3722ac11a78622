/*
 * Button hook that only forwards to SceneManager.Cargar.
 */
using UnityEngine;

using static Manager;

public class Play : MonoBehaviour
{
    public void Cargar()
    {
        SceneManager.Cargar();
    }
}
