using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextAutoSize : MonoBehaviour {

	void OnEnable()
	{
		StartCoroutine (DisableVerticalLayout ());
	}

	void OnDisable()
	{
		gameObject.GetComponent<VerticalLayoutGroup> ().enabled = true;
	}

	/// <summary>
	/// Lets the layout group run for one short scaled wait, then turns it off; OnDisable turns it
	/// back on.
	/// </summary>
	IEnumerator DisableVerticalLayout()
	{
		Debug.Log ("Esta activo");
		float ctimescale = Time.timeScale;
		Time.timeScale = 0.001f;
		yield return new WaitForSeconds (0.0001f);
		Time.timeScale = ctimescale;
		gameObject.GetComponent<VerticalLayoutGroup> ().enabled = false;
		Debug.Log ("Ya no esta activo");
		StopCoroutine (DisableVerticalLayout ());
	}

}
