using UnityEngine;
using UnityEngine.UI;

public class TextEffect : MonoBehaviour {
    
	public Color normal_color;
	public Color selected_color;

	/// <param name="selected"> Seleccionar un color u otro </param>
	public void ChangeColor(bool selected)
	{
		// True shows selected_color, false normal_color; needs a Text on this object.
		if (selected) {
			gameObject.GetComponent<Text>().color = selected_color;
		} else {
			gameObject.GetComponent<Text>().color = normal_color;
		}
	}
}
