/*
 * Plays pickup and refusal animations on this object's Animator. Each method first clears the
 * competing triggers, then fires its own trigger together with an integer that selects the
 * variant.
 */
using UnityEngine;

public class Player_Take : MonoBehaviour {

	private Animator animator;
	private NavMeshAgent agent;


	void Start () {
		//Get Components
		animator = gameObject.GetComponent<Animator>();
		agent = this.gameObject.GetComponent<NavMeshAgent> ();
	
	}

	public void TakeObject(int type)
	{
		//Cambiar Animacion
		animator.ResetTrigger("Idle");
		animator.ResetTrigger("Run");
		animator.ResetTrigger("Troot");
		animator.ResetTrigger("Walk");
		animator.ResetTrigger("Negative");
		animator.ResetTrigger("Negative_Type");
		
		// The trigger and its type integer are set in the same call, so the Animator sees both
		// together.
		animator.SetTrigger  ("Take");
		animator.SetInteger ("Take_Type", type);
	}

	public void NegativeAction(int type)
	{
		//Cambiar Animacion
		animator.ResetTrigger("Idle");
		animator.ResetTrigger("Take");
		animator.ResetTrigger ("Take_Type");

		animator.SetTrigger ("Negative");
		animator.SetInteger ("Negative_Type", type);

	}
	
}
