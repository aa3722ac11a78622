/*
 * When the left button is pressed on this UI element, opens the inventory through the CheckOutMenu
 * on InvScript's object. Any button press is logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryButton : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {
            InvScript.intance.gameObject.GetComponent<CheckOutMenu>().ShowInventory();
        }
        Debug.Log("Pointer Down");
    }
}
