using UnityEngine;

public class RenderCamera : MonoBehaviour
{
    void Start()
    {
        // Looks the camera up by name at start; a camera with any other name throws
        // NullReferenceException.
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
