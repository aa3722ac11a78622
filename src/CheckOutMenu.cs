/*
 * Drives an animated menu panel, either the inventory or the task list, through the Animator bool
 * "Show" and keeps the shared interaction state in step with it. When no conversation is active,
 * Update reads the right mouse button and Tab. It also closes the panel when the "Interaccion"
 * PlayerPrefs value is 0. ShowInventory, Show and Hide change the bool and start
 * DefineInteraction, which flips interaccion and fires GEHandler.StopInteraction or
 * PlayInteraction.
 */
using UnityEngine;
using GEMS;
using System.Collections;

// Clase para checar algunos componentes del menú en la escena World
public class CheckOutMenu : GameEventListener {

	private Animator animator;

	/// <summary>
	/// True while interaction is enabled. DefineInteraction flips it, and HideInventary and
	/// HideAfterTime set it back to true.
	/// </summary>
	public bool interaccion = true;

	// Use this for initialization
	void Start () 
	{
		// La idea es que en esta posición siempre este un Component de Animator
		animator = GetComponent<Animator> ();
		// Interaction starts enabled, matching the initial value of interaccion.
		GEHandler.PlayInteraction.Try.Invoke();
	
	}

	// Update is called once per frame
	void Update () {
		int interac;
		interac = PlayerPrefs.GetInt ("Interaccion");
		if (!Manager.SceneManager.active_Conversation) {
			// El código para mostrar y esconder el inventario
			if (Input.GetKeyUp (KeyCode.Mouse1) && transform.parent.name == "Inventory") 
			{
				if(Manager.SceneManager.MenuInteraccion.activeSelf){
					Manager.SceneManager.MenuInteraccion.SetActive(false); //Desactiva el submenu de interaccion si esta activo
				}
				StopCoroutine ("Hide");
				StopCoroutine ("Show");
				ShowInventory ();
			}


			// GetKey holds for every frame that Tab is down, so the task list shows only while Tab
			// is held and the else branch hides it on release.
			if (Input.GetKey (KeyCode.Tab) && transform.parent.name == "Tasks") 
			{
				ShowTasks (true);
				if(Manager.SceneManager.MenuInteraccion.activeSelf){
					Manager.SceneManager.MenuInteraccion.SetActive(false);
				}
			} else if (transform.parent.name == "Tasks") 
			{
				ShowTasks (false);
			}
		}
		// With a stored value of 0, an "inventario" panel is forced shut every frame while
		// interaccion is true.
		if (interac == 0 && interaccion && gameObject.tag == "inventario") {
			animator.SetBool ("Show", false);

		}
		if (interac == 0 && interaccion && gameObject.tag == "inventario" && GetComponent<Animator> ().GetBool ("Show")) {
			if (Manager.SceneManager.MenuInteraccion.activeSelf) {
				Manager.SceneManager.MenuInteraccion.SetActive (false); //Desactiva el submenu de interaccion si esta activo
			}
			animator.SetBool ("Show", false);
		}
	}

	// Función para mostrar y esconder el inventario
	public void ShowInventory()
	{
		if (!Manager.SceneManager.active_Conversation) {
			animator.SetBool ("Show", !GetComponent<Animator>().GetBool("Show"));
			StartCoroutine (DefineInteraction ());
			
		}
	}

	public void ShowTasks(bool show)
	{
		animator.SetBool ("Show", show);
	}
	IEnumerator DefineInteraction() 
	{
		StopCoroutine ("HideInv");
		StopCoroutine ("ShowInv");
		// If interaction was on, it is stopped at once; otherwise it is restarted after a tiny
		// wait.
		if (interaccion) {
			GEHandler.StopInteraction.Try.Invoke();
			interaccion = false;
			yield return true;
			Debug.Log ("Interaction Off");
		}else
		{
			yield return new WaitForSeconds (0.000001f);
			GEHandler.PlayInteraction.Try.Invoke();
			interaccion = true;
		}

		StopCoroutine (DefineInteraction ());
	}

	public void RestartInteraction()
	{
		// Clearing the flag first makes DefineInteraction take its else branch and fire
		// PlayInteraction.
		interaccion = false;
		StartCoroutine (DefineInteraction ());
	}

	public void HideInventary()
	{
		if (GetComponent<Animator> ().GetBool ("Show")) {
			
			// The panel closes after 0.5 s, but interaction is re-enabled right away.
			StartCoroutine("HideAfterTime", 0.5f);
			GEHandler.PlayInteraction.Try.Invoke();
			interaccion = true;

		}
	}

	public void ShowHideInventary()
	{
		if (!GetComponent<Animator> ().GetBool ("Show")) {
			
			// A closed panel opens after 0.9 s, and ShowInv then closes it through HideInv 4 s
			// later.
			StartCoroutine ("ShowInv", 0.9f);

		}
	}

	IEnumerator ShowInv(float inicTime)
	{
		yield return new WaitForSeconds (inicTime);
		StopCoroutine ("HideInv");
		Show ();
		StartCoroutine("HideInv", 4f);

	}

	IEnumerator HideInv(float endTime)
	{
		yield return new WaitForSeconds(endTime);
		StopCoroutine ("ShowInv");
		Hide ();
	}

	IEnumerator HideAfterTime(float endTime)
	{
		yield return new WaitForSeconds (endTime);
		if (GetComponent<Animator>().GetBool("Show")) {
			animator.SetBool ("Show", false);
		}
		GEHandler.PlayInteraction.Try.Invoke();
		interaccion = true;

		StopCoroutine ("HideAfterTime");

	}
	public void Show()
	{
		if (!GetComponent<Animator> ().GetBool ("Show")) {
			animator.SetBool ("Show", true);
		}		
		// This runs even if the bool was already true, so interaccion flips on every call; Hide
		// does the same.
		StartCoroutine (DefineInteraction ());
	}

	public void Hide()
	{
		if (GetComponent<Animator> ().GetBool ("Show")) {
			animator.SetBool ("Show", false);
		}
		StartCoroutine (DefineInteraction ());
	}

	public void CloseInventary ( float timeHide)  
	{
		StartCoroutine (HideInv (timeHide));
	}

}
