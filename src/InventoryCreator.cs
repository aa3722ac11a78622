/*
 * Holds per-object inventory settings: an inventory reference, four state sprites, two combination
 * names, milestone and mission flags with their numbers, and a name string.
 */
using UnityEngine;


public class InventoryCreator : MonoBehaviour
{

    public InvScript Inventory;
    public Sprite inventoryInactive;
    public Sprite inventoryActive;
    public Sprite sceneInactive;
    public Sprite sceneActive;
    public bool convinado = false;
    public string nameConvinado1;
    public string nameConvinado2;
    public bool cumpleHito;
    public int numberHito;

    public bool CumpleMission;
    public int numberMission;
    public static InventoryCreator Intance = null;

    public string nombre = string.Empty;
}
