using UnityEngine;

public class UV_Texture : MonoBehaviour
{
    Material material;
    public Transform ReferenceObject;
    public Vector2[] ExpresionsCoord;
    // Use this for initialization
    
	void OnEnable()
    {
        material = GetComponent<SkinnedMeshRenderer>().sharedMaterial;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The object's height, truncated, picks the texture offset; heights outside the array
        // range throw.
        material.mainTextureOffset = ExpresionsCoord[(int)ReferenceObject.position.y];
    }
}
