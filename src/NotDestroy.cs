using UnityEngine;
using UnityEngine.UI;

// La clase notDestroy se uso para las escenas como "Castle", "First" y "World"
// las cuales no deben de destruirse/eliminarse al cargar otra escena.
public class NotDestroy : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
	}

}
