/*
 * Shows a frames-per-second reading in this object's Text, refreshed at most every 0.2 seconds of
 * unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    private Text texto;
    private float fpsTime;
    private int fps;
    private float fpsUpdateDelay = 0.2f;

    void Start()
    {
        texto = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        if (fpsTime + fpsUpdateDelay < Time.unscaledTime)
        {
            fpsTime = Time.unscaledTime;
            // Uses a single frame's time, so a frame of 0.02 s gives 50.
            fps = Mathf.RoundToInt(1f / Time.unscaledDeltaTime);
            texto.text = "FPS: " + fps;
        }
    }//end Update()
}//end class
