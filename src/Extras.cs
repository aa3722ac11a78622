/*
 * Pages through the Extras subpanels, where each text's parent object is one page and the image at
 * the same index belongs with it. Next and Back find the first active page, swap it for its
 * neighbour, reset the slider and scrollbar to 1 and point the ScrollRect at the new text. Exit
 * goes back to the first page. Start must run first, because all three use the arrays it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Extras : MonoBehaviour {

  

    public GameObject Extra_Text_List;
    public GameObject Extra_Image_List;
    public Slider Extra_Slider;
    public Scrollbar Extra_ScrollBar;
    /// <summary>
    /// Filled in Start including inactive children; text i and image i must describe the same page,
    /// so both lists need the same order and length.
    /// </summary>
    private Text[] text_list;
    private Image[] image_list;

	void Start()
	{
        text_list = Extra_Text_List.GetComponentsInChildren<Text>(true);
        image_list = Extra_Image_List.GetComponentsInChildren<Image>(true);
	}

    /// <summary>
    /// Siguiente subpanel del panel Extras
    /// </summary>
    public void Next()
    {
        for (int i = 0; i < text_list.Length;i++ )
        {
            // The check on the last index makes Next do nothing on the final page; break stops
            // after one move, so the page just activated at i+1 is not advanced again. Example:
            // four pages with page 1 active shows page 2.
            if(text_list[i].transform.parent.gameObject.activeSelf && i != text_list.Length-1)
            {
                Extra_Slider.value = 1;
                Extra_ScrollBar.value = 1;
                text_list[i].transform.parent.gameObject.SetActive(false);
                image_list[i].gameObject.SetActive(false);
                text_list[i + 1].transform.parent.gameObject.SetActive(true);
                image_list[i + 1].gameObject.SetActive(true);
                Extra_Text_List.GetComponent<ScrollRect>().content = text_list[i + 1].rectTransform;
                break;
            }
        }
    }

    /// <summary>
    /// Volver en los subpanles del panel Extras
    /// </summary>
    public void Back()
    {
        for (int i = 0; i < text_list.Length; i++)
        {
            // i > 0 makes Back do nothing on the first page; the upward scan has already passed
            // i-1, so one break is enough.
            if (text_list[i].transform.parent.gameObject.activeSelf && i > 0)
            {
                Extra_Slider.value = 1;
                Extra_ScrollBar.value = 1;
                text_list[i].transform.parent.gameObject.SetActive(false);
                image_list[i].gameObject.SetActive(false);
                text_list[i - 1].transform.parent.gameObject.SetActive(true);
                image_list[i - 1].gameObject.SetActive(true);
                Extra_Text_List.GetComponent<ScrollRect>().content = text_list[i - 1].rectTransform;
                break;
            }
        }
    }

    /// <summary>
    /// Works on the children of both list objects by child index rather than on the cached texts.
    /// It turns the first text's layout group back on and turns off every other child of both
    /// lists, so the image list needs at least as many children as the text list.
    /// </summary>
    public void Exit()
    {
        Extra_Text_List.transform.GetChild(0).gameObject.SetActive(true);
        Extra_Text_List.GetComponent<ScrollRect>().content = text_list[0].rectTransform;
        text_list[0].GetComponent<VerticalLayoutGroup>().enabled = true;
        Extra_Image_List.transform.GetChild(0).gameObject.SetActive(true);
        for (int i = 1;i<Extra_Text_List.transform.childCount;i++)
        {
            Extra_Text_List.transform.GetChild(i).gameObject.SetActive(false);
            Extra_Image_List.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
