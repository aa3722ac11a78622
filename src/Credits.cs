/*
 * Shows and hides the credits panel by setting the "Show" bool on the panel's Animator, then
 * polling each frame in coroutines until the base layer reaches a named state. Show(true) makes
 * time run even during a pause and records that pause in paused. It then waits for "Finished" and
 * starts the same hide path that Show(false) uses. That path waits for "Credits_Idle", hides the
 * panel, brings back a recorded pause, and calls isPaused on the UI manager once the game is
 * finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static Manager;

public class Credits : MonoBehaviour{

    private bool paused;
    private Animator animator;

	public void Show(bool enable)
	{
        // The panel is activated in both branches so it stays visible while the hide animation
        // plays, and before the Animator lookup, because GetComponentInChildren without
        // includeInactive skips inactive objects.
        UI_Manager.Instance.ShowCredits(true);
        animator = UI_Manager.Instance.Credits_Menu.GetComponentInChildren<Animator>();

		if (enable) {
            //Poner en pausa
            if (Time.timeScale == 0)
            {
                paused = true;
            }
            // Scaled time must run so the credits animation advances even when the game was
            // paused; paused remembers that the original scale was 0.
            Time.timeScale = 1;
			animator.SetBool ("Show", true);
            StartCoroutine(Finished());
		}else{
			animator.SetBool("Show",false);
            StartCoroutine(ResetCredits());
		}
	}

    IEnumerator ResetCredits()
    {
        // Polls once per frame until layer 0 is in Credits_Idle, so the if below always holds when
        // it is reached.
        while (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("Credits_Idle"))
        {
            yield return null;
        }
        if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Credits_Idle"))
        {
            Debug.Log("Ya estoy en idle "+Time.time);
            // Each yield of a plain value waits one frame, so the panel is hidden two frames after
            // the idle state is reached.
            yield return true;
            yield return true;
            UI_Manager.Instance.ShowCredits(false);
            Debug.Log("Oculte los creditos"+Time.time);
            //Resumir
            if (paused)
            {
                Debug.Log("Reinicie el tiempo");
                // Gives back the pause that Show lifted; clearing paused means a later showing
                // that started unpaused leaves time running.
                Time.timeScale = 0;
                paused = false;
            }
            if (SceneManager.finish_game)
            {
                UI_Manager.Instance.isPaused();
            }
        }
    }

    IEnumerator Finished()
    {
        // Runs only after Show(true); when the roll ends it makes Options the current menu and
        // hides the credits through ResetCredits.
        while (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("Finished"))
        {
            yield return null;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Finished"))
        {
            SceneManager.current_active_menu = UI_Manager.Instance.Options_Menu;
            animator.SetBool("Show", false);
            StartCoroutine(ResetCredits());
        }
    }
}
