using UnityEngine;
using System.Collections;

public class StartNotificationSave : MonoBehaviour {

    /// <summary>
    /// idioma indexes the child Animators, inactive ones included, so the child order must match
    /// the language ids; an index past the end throws.
    /// </summary>
    public void startNotificationSave(int idioma)
    {
            // Stops any earlier timer so that an old coroutine does not hide the new notice early;
            // an earlier notice in another language, which that timer would have hidden, is hidden here.
            this.StopCoroutine("stopNotificationSave");

            Animator[] anims = this.GetComponentsInChildren<Animator>(true);
            foreach (Animator anim in anims)
            {
                if (anim != anims[idioma])
                {
                    anim.gameObject.SetActive(false);
                }
            }
            anims[idioma].gameObject.SetActive(true);
            anims[idioma].SetBool("start", true);
            
            this.StartCoroutine("stopNotificationSave", anims[idioma]);
    }

    IEnumerator stopNotificationSave(Animator anim)
    {
        // The notice stays visible for 8 seconds and is then hidden.
        yield return new WaitForSeconds(8.0f);
        anim.SetBool("start", false);

        anim.gameObject.SetActive(false);

        yield return null;
    }

}
