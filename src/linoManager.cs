/*
 * Copies Caminando and Index into Animator parameters every frame, and briefly raises agarrar when
 * E is pressed.
 */
using UnityEngine;

public class linoManager : MonoBehaviour
{
    public Animator Animator;
    public GameObject tarjet;
    public bool Caminando;
    public int Index;
    void Update()
    {
        Animator.SetBool("trotando", Caminando);
        Animator.SetInteger("index", Index);

        if (Input.GetKeyDown(KeyCode.E))
        {
            Animator.SetBool("agarrar", true);
            // Invoked by name after 0.1 s, so renaming DeactivateAgarrar silently breaks the
            // reset.
            Invoke("DeactivateAgarrar", 1f / 10f);
        }
    }

    void DeactivateAgarrar()
    {
        Animator.SetBool("agarrar", false);
    }
}
