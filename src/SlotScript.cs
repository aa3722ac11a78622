/*
 * Handles pointer events on an inventory slot. Entering and leaving the slot switch the child
 * Item's sprite and show or hide a label in the current language at Item_Label_Pos. A left press
 * with no icon dragged picks up the item and fires PlayInteraction. If an icon is already dragged,
 * the item's names go to InvScript.intance.ChangeStateConv and StopInteraction fires. A press on
 * an empty slot resets the parent InvScript and shows its items.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GEMS;
using UnityEngine.UI;

public class SlotScript : GameEventListener, IPointerExitHandler, IEventSystemHandler, IPointerEnterHandler, IPointerDownHandler //Attach this script to your slot
{
	public int id;
	public GameObject Item_Label;

	public Transform Item_Label_Pos;

	void Start()
	{
		// A child named "Item_Label_Pos" replaces any position set in the Inspector.
		Item_Label_Pos = transform.FindChild ("Item_Label_Pos");
	}
	void OnEnable()
	{
		Item_Label.SetActive (false);
	}

	public void OnPointerDown(PointerEventData data) {

		if (data.button == PointerEventData.InputButton.Left) {
			Item item = gameObject.GetComponentInChildren<Item> ();
			Item_Label.SetActive(false);
			if (item) {
				//cambiando
				if (InvScript.intance.dragedIcon) {
				InvScript.intance.ChangeStateConv(item.names);
					GEHandler.StopInteraction.Try.Invoke();
				}
				else
				{
					item.inventoryInScene.DragIcon = item;
					item.inventoryInScene.dragedIcon = true;
					item.state = 1;
					item.changeInSprite(2);
					GEHandler.PlayInteraction.Try.Invoke();
				}
				Debug.Log("Puedo abir la ventana");

			} else {
				gameObject.GetComponentInParent<InvScript> ().Reset ();
				gameObject.GetComponentInParent<InvScript> ().ShowItems ();
				
			}
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		Item item = gameObject.GetComponentInChildren<Item> ();
		if (item) {
			item.changeInSprite(0);
		}
		Item_Label.SetActive (false);
	}

	public void OnPointerEnter(PointerEventData data)
	{
		Item item = gameObject.GetComponentInChildren<Item> ();
		if (item) {
			item.changeInSprite (1);
		}

		// Empty slots show no label.
		if (!item) {
			return;
		}

		// Mostrar el Label
		if (PlayerPrefs.GetInt ("Lang") == 0) {
			Item_Label.GetComponent<Image> ().sprite = item.label_es;
		}else if (PlayerPrefs.GetInt ("Lang") == 1) {
			Item_Label.GetComponent<Image> ().sprite = item.label_en;
		}

		Item_Label.transform.position = Item_Label_Pos.position;
		Item_Label.SetActive (true);
	}
}
