/*
 * Turns this object's camera every frame to face the player object's position.
 */
using UnityEngine;

public class Camera_LookAt : MonoBehaviour
{
    public GameObject player;

    void Start()
    {

    }
    void Update()
    {
        this.GetComponent<Camera>().transform.LookAt(player.transform);
    }//end Update()
}//end class
