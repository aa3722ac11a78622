/*
 * Item is an inventory entry that registers itself with the scene inventory whenever it is
 * enabled, then resets its look to the inactive inventory sprite. changeInSprite maps codes 0 to 3
 * onto four sprites and records the code in changeEvent. Its other fields hold the combination
 * names, the replacement prefab, mission and milestone data, and the actions that InvScript runs
 * when the item is given or used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Item : MonoBehaviour
{
    /// <summary>
    /// InvScript.ShowItems only places items whose state is 0, and InvScript.Iniciar skips combined
    /// prefabs still at -1.
    /// </summary>
    public int state = -1;
    public string names;
    public int changeEvent;
    public bool shown;
    public bool convinado = false;
    public string nameConvinado1;
    public string nameConvinado2;
    public GameObject itemRemplace;
    public InvScript inventoryInScene;
    public Sprite inventoryInactive;
    public Sprite inventoryActive;
    public Sprite sceneInactive;
    public Sprite sceneActive;
    public Sprite label_es;
    public Sprite label_en;
    public bool CumpleHito;
    public int numberHito;

    public bool CumpleMission;
    public int numberMission;

    //Nueva lista de acciones
    [SerializeField] public List<AssemblyCSharp.Action> executeActions = new List<AssemblyCSharp.Action>();
    public void changeInSprite(int change)
    {
        Image temporalImage = this.gameObject.GetComponent<Image>();
        // Codes outside 0 to 3 leave both the sprite and changeEvent as they were.
        if (change == 0)
        {
            temporalImage.sprite = inventoryInactive;
            changeEvent = 0;
        }
        else if (change == 1)
        {
            temporalImage.sprite = inventoryActive;
            changeEvent = 1;
        }
        else if (change == 2)
        {
            temporalImage.sprite = sceneInactive;
            changeEvent = 2;
        }
        else if (change == 3)
        {
            temporalImage.sprite = sceneActive;
            changeEvent = 3;
        }

    }

    //Primero se crea elobjeto item , y le agrega el inventario
    private void OnEnable()
    {
        // A reference assigned in the inspector is kept; only a missing one falls back to the
        // static InvScript.intance.
        if (inventoryInScene == null)
        {
            InvScript inv = InvScript.intance;
            if (inv)
            {
                inventoryInScene = inv;
            }
            else
            {
                Debug.LogError("It is not in the scene inventory");
            }

        }
        // AddItems ignores an object already in the list, so enabling the same item again does not
        // duplicate it.
        inventoryInScene.AddItems(this.gameObject);
        changeInSprite(0);

        //Si el item esta en lista de recicle no debe aparecer en la lista
        if (!inventoryInScene.listaItemsRecicle.Contains(names))
        {
            // Items whose name is in the recycle list are added to the list but do not trigger a
            // slot refresh here.
            inventoryInScene.ShowItems();
        }
   
    }

}
