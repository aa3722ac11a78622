using UnityEngine;

/// <summary>
/// Efectos de imagen de una camara de vista: cada efecto se enciende si la calidad elegida en
/// Opciones llega a su minimo.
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
