/*
 * Scrolls this renderer's texture sideways by Speed units per second and, once, enables item
 * interaction when Speed is -0.1.
 */
using UnityEngine;

public class rioCorriente : MonoBehaviour
{
    Material Mat;
    public float Speed;
    bool can = true;
    void Start()
    {
        Mat = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        Mat.mainTextureOffset = new Vector2(Mat.mainTextureOffset.x + Speed * Time.deltaTime, Mat.mainTextureOffset.y);
        // This is an exact float match, and clearing can makes the switch fire only once.
        if(Speed == -0.1f && can)
        {
            can = false;
            GetComponent<Objects>().canItemInteraction = true;
        }
    }
}
