using UnityEngine;

/// <summary>
/// Holds scene references under a static intance field that this class never assigns.
/// </summary>
public class InterfazCamaraCreator : MonoBehaviour
{
    public static InterfazCamaraCreator intance;
    public GameObject mainCamera;
    public GameObject cameraChange;
    public GameObject block;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
   
}
