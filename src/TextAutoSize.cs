using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextAutoSize : MonoBehaviour {

	float ctimescale;
	bool waiting;

	void OnEnable()
	{
		StartCoroutine (DisableVerticalLayout ());
	}

	void OnDisable()
	{
		gameObject.GetComponent<VerticalLayoutGroup> ().enabled = true;
		// A wait cut short gives back the time scale it took.
		if (waiting) {
			Time.timeScale = ctimescale;
			waiting = false;
		}
	}

	/// <summary>
	/// Lets the layout group run for one short scaled wait, then turns it off; OnDisable turns it
	/// back on, and gives back the time scale if the wait was cut short.
	/// </summary>
	IEnumerator DisableVerticalLayout()
	{
		Debug.Log ("Esta activo");
		ctimescale = Time.timeScale;
		Time.timeScale = 0.001f;
		waiting = true;
		yield return new WaitForSeconds (0.0001f);
		waiting = false;
		Time.timeScale = ctimescale;
		gameObject.GetComponent<VerticalLayoutGroup> ().enabled = false;
		Debug.Log ("Ya no esta activo");
		StopCoroutine (DisableVerticalLayout ());
	}

}
