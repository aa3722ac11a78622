using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen's progress bar: the image fills with the level's loading progress.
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
