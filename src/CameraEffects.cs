using UnityEngine;

/// <summary>
/// A view camera's image effects: each effect is switched on when the quality chosen in
/// Options reaches its minimum.
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public Behaviour[] effects;
    public int[] minimumQuality;

    public void ActivateEffects()
    {
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].enabled = QualitySettings.GetQualityLevel() >= minimumQuality[i];
        }
    }
}
