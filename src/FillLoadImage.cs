using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Barra de progreso de la pantalla de carga: la imagen se llena con el progreso del nivel.
/// </summary>
public class FillLoadImage : MonoBehaviour
{
    public static FillLoadImage Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Fill(float progress)
    {
        GetComponent<Image>().fillAmount = progress;
    }
}
