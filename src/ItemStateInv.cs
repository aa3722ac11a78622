/*
 * ItemStateInv reacts when the item it sits on is used on a named trigger. Ejecutar returns false
 * unless the trigger is listed; otherwise it may update a matching conversation's task list and
 * nodes, spawn a scene object, give a new inventory item, and fire mission and milestone events,
 * then returns true. Consuming the dragged item goes through InvScript.MakeContact, which is
 * called from whichever branch handles the case. The language index read from PlayerPrefs selects
 * both the conversation name to match and which question and answer text is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ItemStateInv : GEMS.GameEventListener
{
    public bool CumpleHito;
    public int numberHito;

    public bool cumpleMission;
    public int numberMission;

    /// <summary>
    /// These two flags only gate the mission and milestone carried by the NewItem prefab; this
    /// component's own cumpleMission and CumpleHito fire at the end of every successful Ejecutar
    /// regardless.
    /// </summary>
    public bool canCompleteMissionItem;
    public bool canCompleteHitoItem;

    /// <summary>
    /// NewItem is instantiated into the inventory, where its Item.OnEnable adds it to the list;
    /// NewObject is instantiated as a scene object.
    /// </summary>
    public GameObject NewItem = null;
    public GameObject NewObject = null;
    /// <summary>
    /// When true, the spawned NewObject goes to newPosObject; otherwise it is placed at a fixed
    /// offset from the player.
    /// </summary>
    public bool MoveNewPosObject = false;

    public bool interactionConvertation = false;

    /// <summary>
    /// Passed to ShowGlobeInteraction; it is set to true only when a conversation's task list
    /// becomes empty, and nothing in this class sets it back to false.
    /// </summary>
    public bool endConversation;
    public List<string> list_objetosTriger;
    public int estado;
    
    public Vector3 newPosObject=Vector3.zero;
    
    /// <summary>
    /// Index 0 is shown when idioma is 0; any other language value reads index 1.
    /// </summary>
    public string[] question = new string[2];

    public string[] answer = new string[2];
    
    public int idioma;
    public bool Ejecutar(string pTriger)
    {
        // Refreshed first because idioma is used as an index into the conversation name arrays
        // below.
        UpdateLanguaje();
        if (list_objetosTriger.Contains(pTriger))
        {
            //pregunto si viene de una conversacion
            if (interactionConvertation)
            {
                // Every Conversacion in the scene is scanned, and each must carry an Objects
                // component whose name array is indexed by the current language.
                Conversacion[] conversations = Object.FindObjectsOfType<Conversacion>();

                foreach (var conv in conversations)
                {
                    if (conv.gameObject.GetComponent<Objects>().nombre[idioma] == pTriger)
                    {
                        // Each trigger group tests both spellings, since the name it is compared
                        // against depends on the active language.
                        if (pTriger == "Cocinero" || pTriger == "chef")
                        {
                            // Giving this item adds task ids 2 to 7 to the conversation and hands
                            // that list to MissionScript; each of the following items removes one
                            // of those ids, so they can be delivered in any order.
                            if (this.gameObject.GetComponent<Item>().names == "jarro con miel")
                            {
                                conv.list_taskCompled.Add(2);
                                conv.list_taskCompled.Add(3);

                                conv.list_taskCompled.Add(4);
                                conv.list_taskCompled.Add(5);
                                conv.list_taskCompled.Add(6);
                                conv.list_taskCompled.Add(7);

                                MissionScript.Instance.AddListMissions(conv.list_taskCompled);
                                conv.taskcompleted = false;
                                conv.CumplingMisions = true;
                                conv.nodeSaveConversation = 3;
                                // MakeContact runs the dragged item's actions, removes it unless
                                // it is in the recycle list, and hides the inventory; milestone 3
                                // is fired only after that.
                                InvScript.intance.MakeContact();   
                                    GEHandler.ExecuteHito.Try(3);
                            }
                            else if (this.gameObject.GetComponent<Item>().names == "Cubo con Peces")
                            {
                                // Example: if the list held exactly ids 2 to 7, giving this item
                                // leaves five ids, so all three node fields move to 3; whichever
                                // of the six items removes the last id sets endConversation
                                // instead.
                                conv.list_taskCompled.Remove(2);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }

                                InvScript.intance.MakeContact();
                            }
                            else if (this.gameObject.GetComponent<Item>().names == "saco boniato")
                            {
                                // List.Remove returns false when the id is absent, so giving the
                                // same item again leaves the count unchanged.
                                conv.list_taskCompled.Remove(3);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }

                                InvScript.intance.MakeContact();
                            }
                            else if (this.gameObject.GetComponent<Item>().names == "saco maiz")
                            {
                                conv.list_taskCompled.Remove(4);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }
                                InvScript.intance.MakeContact();

                            }
                            else if (this.gameObject.GetComponent<Item>().names == "paquete arroz")
                            {
                                conv.list_taskCompled.Remove(7);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }
                                InvScript.intance.MakeContact();

                            }
                            else if (this.gameObject.GetComponent<Item>().names == "paquete azucar")
                            {
                                conv.list_taskCompled.Remove(6);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }
                                InvScript.intance.MakeContact();

                            }
                            else if (this.gameObject.GetComponent<Item>().names == "cafe molido")
                            {
                                conv.list_taskCompled.Remove(5);
                                if (conv.list_taskCompled.Count == 0)
                                {
                                    endConversation = true;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 3;
                                    conv.nodeConversation = 3;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 3;
                                }
                                InvScript.intance.MakeContact();

                            }
                            // The language is read again so the question and answer below match
                            // the current setting; the break then stops the scan at the first
                            // matching conversation, even when the item name matched none of the
                            // branches.
                            UpdateLanguaje();

                            if (idioma == 0)
                            {
                                conv.ShowGlobeInteraction(question[0], answer[0], false,endConversation);
                            }
                            else
                            {
                                conv.ShowGlobeInteraction(question[1], answer[1], false,endConversation);
                            }

                            
                            break;
                        }

                        // In this group only one item name changes state: it removes id 10, marks
                        // the task done, records a given item, and picks node 6 while tasks remain
                        // or node 7 once none do. MakeContact is not called in this group.
                        if (pTriger == "bodeguero" || pTriger == "food store owner")
                        {
                            if (this.gameObject.GetComponent<Item>().names == "otro paquete1")
                            {
                                conv.list_taskCompled.Remove(10);
                                conv.taskcompleted = true;
                                conv.Add_list_itemsGiven("paquete azucar");
                                if (conv.list_taskCompled.Count > 0)
                                {
                                  
                                    conv.nodeSaveConversation = 6;
                                    conv.nodeConversation = 6;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 6;
                                }
                                else
                                {
                                    conv.nodeSaveConversation = 7;
                                    conv.nodeConversation = 7;
                                    conv.gameObject.GetComponent<Objects>().nodoConversacion = 7;
                                }
                            }

                            if (idioma == 0)
                            {
                                conv.ShowGlobeInteraction(question[0], answer[0], false, endConversation);
                            }
                            else
                            {
                                conv.ShowGlobeInteraction(question[1], answer[1], false, endConversation);
                            }
                            break;
                        }
                        //Validacion para activar el nodo
                        if (pTriger == "Doña josefa" || pTriger == "Dona josefa")
                        {
                            // This item clears taskcompleted and moves all three node fields to 2;
                            // any other item only shows the text.
                            if (this.gameObject.GetComponent<Item>().names == "otro paquete")
                            {

                                conv.taskcompleted = false;
                                conv.nodeSaveConversation = 2; //Nodo secreto
                                conv.nodeConversation = 2; //Nodo secreto
                                conv.gameObject.GetComponent<Objects>().nodoConversacion = 2;
                            }

                            if (idioma == 0)
                            {
                                conv.ShowGlobeInteraction(question[0], answer[0], false, endConversation);
                            }
                            else
                            {
                                conv.ShowGlobeInteraction(question[1], answer[1], false, endConversation);
                            }
                            break;

                        }

                    }
                }

            }
            // This step runs whether or not a conversation was handled; the spawned object's
            // Objects fields are wired to the scene manager's hint, menu, player and globe
            // references.
            if (NewObject)
            {
                if (MoveNewPosObject)
                {
                    GameObject obj = Instantiate(NewObject);
                    obj.GetComponent<Objects>().hint = Manager.SceneManager.Hint;
                    obj.GetComponent<Objects>().menuInformation = Manager.SceneManager.MenuInteraccion;
                    obj.GetComponent<Objects>().player = Manager.SceneManager.Player;
                    obj.GetComponent<Objects>().globeInteraction = Manager.SceneManager.GlobesInformation;
                    obj.GetComponent<Transform>().position = newPosObject;
                }
                else
                {
                    GameObject obj = Instantiate(NewObject);
                    obj.GetComponent<Objects>().hint = Manager.SceneManager.Hint;
                    obj.GetComponent<Objects>().menuInformation = Manager.SceneManager.MenuInteraccion;
                    obj.GetComponent<Objects>().player = Manager.SceneManager.Player;
                    obj.GetComponent<Objects>().globeInteraction = Manager.SceneManager.GlobesInformation;
                    // Example: with the player at (2, 1, 0), the object appears at (2.4, 0.9, 0).
                    Vector3 v3 = Manager.SceneManager.Player.transform.position;
                    obj.GetComponent<Transform>().position = v3 + new Vector3(0.4f, -0.1f, 0);

                }
                // MakeContact is called here only when neither the conversation path nor the
                // NewItem path below will call it, so the dragged item is consumed once.
                if (!interactionConvertation && NewItem == null)
                {
                    InvScript.intance.MakeContact();
                }

            }

            if (NewItem)
            {

                // existeItem compares by the names field, so if any held item shares NewItem's
                // name, nothing is given and the negative action runs instead.
                if (!InvScript.intance.existeItem(NewItem))
                {
                    // The dragged item is consumed before the new one is instantiated; the new
                    // instance then adds itself to the inventory through its OnEnable.
                    InvScript.intance.MakeContact();
                    GameObject newItem;
                    newItem = Instantiate(NewItem);
                    // State 0 is what ShowItems requires before it will place the item in a slot.
                    newItem.GetComponent<Item>().state = 0;
                    newItem.name = newItem.GetComponent<Item>().names;
                    Item objectItem = newItem.GetComponent<Item>();

                    //Controlar que cumpla misiones condicionadas
                    //Solo si el triger en si no esta diciendo que cumpla alguna mision

                    if (objectItem.CumpleMission && canCompleteMissionItem)
                    {
                        
                    
                        // This fires only when the new item carries a mission and this trigger
                        // allows item missions to complete; the component's own mission is handled
                        // separately below.
                        GEHandler.CompleteMission.Try(objectItem.numberMission);
                    }

                    if (objectItem.CumpleHito && canCompleteHitoItem)
                    {

                        GEHandler.ExecuteHito.Try(objectItem.numberHito);
                    }
                    
                }
                else
                {
                    //Activar trigger de negacion de inventario
                    if (!Manager.SceneManager.Player.GetComponent<Animator>().GetBool("lino negativa_no_puede_hacer_nada"))
                    {
                        // The animator bool check keeps the negative action from restarting while
                        // it is already playing.
                        Manager.SceneManager.Player.GetComponent<Player_Take>().NegativeAction(2);
                    }
                }



            }
            else
            {
                // The warning is logged whenever NewItem is unset, even if NewObject was spawned
                // above.
                Debug.LogWarning("It has no associated item");
            }

            // These events come last, after any item-level mission or milestone fired above, on
            // every call where the trigger was listed.
            if (cumpleMission)
            {
                
                GEHandler.CompleteMission.Try(numberMission);
            }
            if (CumpleHito)
            {
                
                GEHandler.ExecuteHito.Try(numberHito);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the "Lang" key is absent, so the first text entry is used
    /// by default.
    /// </summary>
    private void UpdateLanguaje()
    {
        idioma = PlayerPrefs.GetInt("Lang");
    }

}
