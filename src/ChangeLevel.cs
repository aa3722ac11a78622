/*
 * A one-shot trigger for arriving in a level: on entry it restores the player's navigation, turns
 * the player toward look_point and wakes the game one second later.
 */
using UnityEngine;
using System.Collections;
using static Manager;

public class ChangeLevel : MonoBehaviour
{
    public Transform look_point;
    public bool active;
    public bool outside;

    void OnTriggerEnter (Collider other)
    {
        if (active)
        {
            // The coroutine runs up to its first yield at once, disabling the agent; the next line
            // then enables it again in the same frame.
            StartCoroutine(ActivatePlayer());
            SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true;
            SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
            SceneManager.Player.GetComponent<Player_Movement>().on_block = false;
            SceneManager.Player.GetComponent<Player_Movement>().outside = outside;
            SceneManager.Player.transform.LookAt(look_point.position);
            active = false;
        }
    }

    /// <summary>
    /// Waits one second, then re-enables the agent and calls GameAwake.
    /// </summary>
    IEnumerator ActivatePlayer(){
        SceneManager.Player.GetComponent<NavMeshAgent>().enabled = false;
        yield return new WaitForSeconds(1.0f);
        SceneManager.Player.GetComponent<NavMeshAgent>().enabled = true;
        SceneManager.GameAwake();
        StopCoroutine(ActivatePlayer());
    }
}
