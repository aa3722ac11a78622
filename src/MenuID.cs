using UnityEngine;

/// <summary>
/// Proporcina el ID de un Menu
/// </summary>
public class MenuID : MonoBehaviour {

	/// <summary>
	/// Set per menu object in the inspector; holds no logic of its own.
	/// </summary>
	public int id;
}
