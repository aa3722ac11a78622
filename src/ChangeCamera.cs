/*
 * A one-shot trigger: when armed and entered, it wakes the game and hands control back to the
 * player's navigation agent, with the outside flag applied.
 */
using UnityEngine;
using static Manager;

public class ChangeCamera : MonoBehaviour
{
    public bool active;
    public bool outside;

    void OnTriggerEnter (Collider other)
    {
        if (active)
        {
            SceneManager.GameAwake();
            SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true;
            SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
            SceneManager.Player.GetComponent<Player_Movement>().on_block = false;
            SceneManager.Player.GetComponent<Player_Movement>().outside = outside;

            // Disarming makes later entries do nothing until StateBlock sets active again.
            active = false;
        }
    }
}
