using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton inventory bar. Awake stores this instance in intance, so Item.OnEnable and
/// ItemStateInv reach it through that field and any second instance replaces the first.
/// </summary>
public class InvScript : GEMS.GameEventListener
{
    public static InvScript intance;
    [SerializeField]
    public List<GameObject> ItemConvinados;


    //Lista de Items
    public List<GameObject> listaItems;
    /// <summary>
    /// Prefab catalogue searched by FindItemByName; null entries are skipped there.
    /// </summary>
    public List<GameObject> listaItemsObjects;
    /// <summary>
    /// Names of items that stay in the inventory after use; MakeContact re-enables their image
    /// instead of erasing and destroying them.
    /// </summary>
    public List<string> listaItemsRecicle;

    //Lista en donde estan los slots de la pantalla
    public GameObject slots;

    /// <summary>
    /// Five slot objects. ShowItems indexes 0 to 4 and Reset indexes up to 4, so fewer than five
    /// slots throws when they are reached.
    /// </summary>
    public List<GameObject> listSlots;

    //Variables que mantienen el estado del item que se le hace drag
    public GameObject DragIconInv;
    /// <summary>
    /// Item currently held by the drag cursor; only read while dragedIcon is true.
    /// </summary>
    public Item DragIcon;
    public bool dragedIcon;

    //Posicion siguiente de la barra de Inventario
    private bool left;
    /// <summary>
    /// left and right mark that pos was just moved by Left or Right, so the next ShowItems keeps
    /// that pos instead of snapping to the newest five items.
    /// </summary>
    private bool right;
    public int dipx;
    public int dipy;

    /// <summary>
    /// Index in listaItems of the item shown in slot 0.
    /// </summary>
    private int pos;
    private int idioma;
    //fill slot(llenar el slot con el item)
    public void fillSlot(int posItem, int posSlot)
    {

        //Poner al item como hijo del objeto en la lista de Slots en la posicion deseada
        listaItems[posItem].transform.SetParent(listSlots[posSlot].transform);
        //Colocar el item en la posicion del slot
        listaItems[posItem].transform.position = listSlots[posSlot].transform.position;
        //Que mantenga su rotacion
        listaItems[posItem].transform.rotation = listSlots[posSlot].transform.rotation;
        //Que tenga el tamaño predeterminado 
        listaItems[posItem].transform.localScale = Vector3.one;
        // Copying sizeDelta makes the icon fill the slot whatever size its prefab had.
        listaItems[posItem].GetComponent<RectTransform>().sizeDelta = listSlots[posSlot].GetComponent<RectTransform>().sizeDelta;



    }


    //Mostrar items por pantalla en los slots disponibles
    public void ShowItems()
    {
        // An empty list leaves the slots untouched.
        if (listaItems.Count > 0)
        {



            int n = 0;

            // Without a pending scroll the window jumps to the last five items. For example, 8
            // items give pos 3, which shows items 3 to 7; five or fewer give pos 0.
            if (left == false && right == false)
            {
                pos = listaItems.Count - 5 > 0 ? listaItems.Count - 5 : 0;
            }
            else
            {
                // The scroll flags are cleared here, so a scroll only holds pos for one refresh.
                left = false;
                right = false;
            }
            n = pos;

            // i advances inside every branch, never in the loop header, so each path must step it
            // or the loop would not end.
            for (int i = 0; i < 5;)
            {

                Item[] itemInSlot = listSlots[i].GetComponentsInChildren<Item>();
                // A slot that already holds an item is skipped and its item is marked shown.
                if (itemInSlot.Length == 0)
                {
                    if (n + i < listaItems.Count)
                    {
                        // Only items with state 0 are placed; any other state leaves that slot
                        // empty.
                        if (listaItems[n + i].GetComponent<Item>().state == 0)
                        {
                            if (!listaItems[n + i].GetComponent<Item>().shown)
                            {
                                fillSlot(n + i, i);
                                i++;
                            }
                            else
                            {
                                i++;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        // No more items past the window, so the remaining slots stay empty.
                        break;//Sale cuando ya no hay mas elementos que llenar
                    }
                }
                else
                {
                    i++;
                    itemInSlot[0].shown = true;
                }
            }

        }
    }
    //Movimientos del inventario de recursos
    public void Left()
    {
        // pos is clamped at 0 so the window never starts before the first item.
        pos--;
        if (pos < 0)
            pos = 0;
        left = true;
        // Reset runs after the flag is set, so the drag state is kept while scrolling.
        Reset();
        ShowItems();
    }

    public void Right()
    {
        // pos stops moving once the window reaches the last item. With 7 items the largest pos is
        // 2.
        if (listaItems.Count > 5 && (pos + 5) < listaItems.Count)
            pos++;
        right = true;
        Reset();
        ShowItems();
    }

    //metodo que se recibe aviso de que el jugador ha recogido un objeto que era importante y se lo añade a la lista de items para mostrarlo en pantalla
    public void AddItems(GameObject itemNew)
    {
        // The check compares object references, so two different instances with the same names are
        // both added.
        bool exist = false;
        for (int i = 0; i < listaItems.Count; i++)
        {
            if (listaItems[i] == itemNew)
            {
                exist = true;
            }
        }
        if (!exist)
        {
            listaItems.Add(itemNew);

            //Forzar resetear en caso de que inventario ya este inicializado
            if (listSlots.Count > 0)
            {
                Reset();
                ShowItems();
            }
        }
        


    }

    /// <summary>
    /// Removes the item from the list only; the caller must destroy it.
    /// </summary>
    public void eraseItems(GameObject itemErase)
    {
        listaItems.Remove(itemErase);
        ShowItems();
    }

    /// <summary>
    /// Uses the first item whose names matches. If none matches, nothing happens.
    /// </summary>
    public void GiveItems(string nameItemErase)
    {
        int cont = 0;
        bool itemValido = false;
        GameObject item = null;
        foreach (GameObject o in listaItems)
        {
            Item itemInList = o.GetComponent<Item>();
            if (nameItemErase == itemInList.names)
            {
                item = o;
                cont++;
                itemValido = true;
                break;
            }
            cont++;
        }
        if (itemValido)
        {
            Item objectItem = item.GetComponent<Item>();
            // The mission and milestone data is copied here because the item is destroyed before
            // those events are raised.
            bool execHito = objectItem.CumpleHito;
            int numberHito = objectItem.numberHito;
            bool execMission = objectItem.CumpleMission;
            int idMission = objectItem.numberMission;
            // The replacement is instantiated but not added here; its own Item.OnEnable adds it to
            // the inventory.
            if (objectItem.itemRemplace != null)
            {
                GameObject newItem;
                //Invocamos el item remplazo
                newItem = Instantiate(objectItem.itemRemplace);
                newItem.GetComponent<Item>().state = 0;
                newItem.name = newItem.GetComponent<Item>().names;

            }
            //Ejecutamos las acciones de los elementos
            foreach (AssemblyCSharp.Action a in objectItem.executeActions)
            {
                Manager.SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState, a.canInteraction);
            }
            //Reseteamos el estado del icono draged
            dragedIcon = false;
            //Reseteamos variables
            eraseItems(item);
            //Ahora destruimos el item se puede o no crear el "remplace"
            Destroy(item);
            // Missions and milestones are raised only after the bar has been rebuilt without the
            // used item.
            dragedIcon = false;
            //Forzar resetear en caso de que inventario ya este inicializado
            if (listSlots.Count > 0)
            {
                Reset();
                ShowItems();
            }

            if (execMission)
            {
                
                GEHandler.CompleteMission.Try(idMission);
            }
            if (execHito)
            {
                
                GEHandler.ExecuteHito.Try(numberHito);
            }
          
        }
    }



    /// <summary>
    /// Same as the name-based overload for each object in the list. Only milestones are raised
    /// here, because ItemsCompliesMission has already completed the missions.
    /// </summary>
    public void GiveItems(List<GameObject> ItemsErase)
    {
       
        // ItemsErase must not be listaItems itself, because eraseItems removes from listaItems
        // during this loop.
        foreach (GameObject o in ItemsErase)
        {
            Item objectItem = o.GetComponent<Item>();
            bool execHito = objectItem.CumpleHito;
            int numberHito = objectItem.numberHito;
            bool execMission = objectItem.CumpleMission;
            int idMission = objectItem.numberMission;
            if (objectItem.itemRemplace != null)
            {
                GameObject newItem;
                //Invocamos el item remplazo
                newItem = Instantiate(objectItem.itemRemplace);
                newItem.GetComponent<Item>().state = 0;
                newItem.name = newItem.GetComponent<Item>().names;

            }
            //Ejecutamos las acciones de los elementos
            foreach (AssemblyCSharp.Action a in objectItem.executeActions)
            {
                Manager.SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState, a.canInteraction);
            }
            //Reseteamos el estado del icono draged
            dragedIcon = false;
            //Reseteamos variables
            eraseItems(o);
            //Ahora destruimos el item se puede o no crear el "remplace"
            Destroy(o);
            dragedIcon = false;
            //Forzar resetear en caso de que inventario ya este inicializado
            if (listSlots.Count > 0)
            {
                Reset();

                ShowItems();
            }


            if (execHito)
            {
               
                GEHandler.ExecuteHito.Try(numberHito);

            }

        }
    }



    /// <summary>
    /// Each name adds at most one item, the first match whose CumpleMission is set. Names that
    /// match no item are ignored.
    /// </summary>
    public void ItemsCompliesMission(List<string> nameItemsEndMissions)
    {
        //Colecciones para eliminar las misiones que los items completa
        List<int> idMissionsToComplete = new List<int>();
        List<GameObject> itemsCompliesMiss = new List<GameObject>();
        foreach (string nameItemMission in nameItemsEndMissions)
        {
            foreach (GameObject o in listaItems)
            {
                Item itemInList = o.GetComponent<Item>();
                if (nameItemMission == itemInList.names)
                {
                    if (itemInList.CumpleMission)
                    {
                        //Si cumple misiones
                        itemsCompliesMiss.Add(itemInList.gameObject);
                        idMissionsToComplete.Add(itemInList.numberMission);
                        break;
                    }
                }

            }
        }

        //Efecto que quiero hacer llamar primero las misiones y luego los items
        StartCoroutine(GiveItemsInventary(idMissionsToComplete, itemsCompliesMiss));
    }

    /// <summary>
    /// Order: delete the missions, wait until MissionScript reports end_Delete_List_Missions, hide
    /// the bar, wait 2 s, then give the items.
    /// </summary>
    IEnumerator GiveItemsInventary(List<int> idMissionsToComplete, List<GameObject> itemsCompliesMiss)
    {
        //Llamamos a que complete las misiones
        if (idMissionsToComplete.Count > 0)
        {

            MissionScript.Instance.DeleteListMissions(idMissionsToComplete);

            // If the flag never becomes true, this loop yields every frame and never ends.
            bool waiting = true;
          
            while (waiting)
            {
                //Buscando si ya se han eliminado de la lista de misiones actuales
                if (MissionScript.Instance.end_Delete_List_Missions)
                {
                    yield return new WaitForSeconds(0.0001f);
                    waiting = false;
                    //Primero Ocultar el inventario
                    InvScript.intance.ShowHideInventary();
           
                    //Debemos esperar el tiempo de ejecucion de la animacion del inventario(1.5f) mas un margen (0.5f)
                    yield return new WaitForSeconds(2f);
                    //Luego llamamos el metodo para procesar los items
                    GiveItems(itemsCompliesMiss);
                    

                }
                yield return null;
            }

        }
        yield break;
    }

    /// <summary>
    /// Detaches slot contents and returns every item to state 0 with its inactive sprite, ready for
    /// ShowItems to lay it out again.
    /// </summary>
    public void Reset()
    {
        int n = 0;
        foreach (GameObject o in listaItems)
        {
            o.GetComponent<Item>().state = 0;
            o.GetComponent<Item>().changeInSprite(0);
            o.GetComponent<Item>().shown = false;
            // n stops at 4, so item 5 and all later items look at the last slot.
            Item[] item = listSlots[n].GetComponentsInChildren<Item>();

            if (item.Length > 0)
            {
                item[0].transform.SetParent(null);
            }

            o.GetComponent<RectTransform>().transform.position = Vector2.zero;
            if (n < 4)
                n++;
        }
        // The drag is cancelled only when the reset does not come from scrolling.
        if (left == false && right == false)
        {
            DragIcon = null;
            DragIconInv.SetActive(false);
            dragedIcon = false;
        }
    }

    /// <summary>
    /// Returns the names of the held item, or string.Empty when nothing is being dragged.
    /// </summary>
    public string ActiveItem()
    {
        if (dragedIcon)
        {
            return DragIcon.names;
        }
        return string.Empty;
    }

    // Metodo cuando el Item viene a hacer contacto con su Objeto en la escena
    public void MakeContact()
    {

        // The mission and milestone data is read before the item may be destroyed below.
        GameObject temporalItem = DragIcon.gameObject;
        Item objectItem = temporalItem.GetComponent<Item>();
        bool execHito = objectItem.CumpleHito;
        int numberHito = objectItem.numberHito;
        bool execMission = objectItem.CumpleMission;
        int idMission = objectItem.numberMission;
        foreach (AssemblyCSharp.Action a in objectItem.executeActions)
        {
            Manager.SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState, a.canInteraction);
        }

        string itemName = objectItem.names;
        //El item que va a verificarse no debe estar en la lista
        if (!listaItemsRecicle.Contains(itemName))
        {
            eraseItems(temporalItem);
            Destroy(temporalItem);
        }
        else
        {
            this.DragIcon.gameObject.GetComponent<Image>().enabled = true;

        }
        dragedIcon = false;
        DragIcon.state = 0;
        dragedIcon = false;
        // DragIcon is cleared after its state is set, because the line above still uses it.
        DragIcon = null;
        DragIconInv.SetActive(false);
        Reset();
        ShowItems();
        //Esconder inventario siempre que haga contacto
        HideInventary();

        if (execMission)
        {

            GEHandler.CompleteMission.Try(idMission);
        }
        if (execHito)
        {
        
            GEHandler.ExecuteHito.Try(numberHito);
        }
    }

    /// <summary>
    /// Compares by names, not by reference, unlike the duplicate check in AddItems.
    /// </summary>
    public bool existeItem(GameObject element)
    {
        Item itElement = element.GetComponent<Item>();
        foreach (GameObject o in listaItems)
        {
            Item itInList = o.GetComponent<Item>();
            if (itElement.names == itInList.names)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts items that share element's names; ChangeStateConv uses a count above 1 to find
    /// duplicates.
    /// </summary>
    public int countItemInventary(GameObject element)
    {
        Item itElement = element.GetComponent<Item>();
        int _cont = 0;
        foreach (GameObject o in listaItems)
        {
            Item itInList = o.GetComponent<Item>();
            if (itElement.names == itInList.names)
            {
                _cont++;
            }
        }
        return _cont;
    }

    public bool existeItem(string nameItem)
    {
        foreach (GameObject o in listaItems)
        {
            Item itInList = o.GetComponent<Item>();
            if (nameItem == itInList.names)
            {
                return true;
            }
        }
        return false;
    }

    public bool existeItem(List<string> nameItems)
    {
        foreach (GameObject o in listaItems)
        {
            Item itInList = o.GetComponent<Item>();
            if (nameItems.Contains(itInList.names))
            {
                return true;
            }
        }
        return false;
    }

    public int countItemExist(List<string> nameItems)
    {
        int _cont = 0;
        foreach (GameObject o in listaItems)
        {
            Item itInList = o.GetComponent<Item>();
            if (nameItems.Contains(itInList.names))
            {
                _cont++;
            }
        }
        return _cont;
    }

    //Buscar el itemObject segun el nombre
    public GameObject FindItemByName(string name)
    {
        foreach (GameObject o in listaItemsObjects)
        {
            if (o != null)
            {
                if (o.GetComponent<Item>().names == name)
                {
                    return o;
                }
            }
        }
        return null;
    }

    //Coloca en invetario por nombre
    public void LoadItemsToInventaryByName(string[] namesItems)
    {
        if (namesItems != null)
        {
            for (int i = 0; i < namesItems.Length; i++)
            {
                if (!existeItem(namesItems[i]))
                {
                    GameObject temporalItem = FindItemByName(namesItems[i]);
                    if (temporalItem != null)
                    {
                        GameObject newItem;
                        //Invocamos el item encontrado
                        newItem = Instantiate(temporalItem);
                        newItem.GetComponent<Item>().state = 0;
                        newItem.name = newItem.GetComponent<Item>().names;
                    }
                }
            }
        }
    }

    //Metodo que revisa si existen en la lista los items que se combinan, crea el objeto combinado
    //y si lo encuentra elimina de la lista
    public void Iniciar()
    {
        foreach (GameObject o in ItemConvinados)
        {
            Item item = o.GetComponent<Item>();
            if (item.state != -1)
            {
                FindConvinado(item.nameConvinado1, item.nameConvinado2);

                GameObject newItem;
                newItem = Instantiate(o);
                newItem.name = item.names;
                AddItems(newItem);

            }
        }
    }

    //Busca entre la lista si encuentra los elementos que se combinan, de anterior pensando en que se puede combinar 
    //mas de dos objetos en un solo
    private void FindConvinado(string pNom1, string pNom2)
    {
        foreach (GameObject o in listaItems)
        {
            if (o.GetComponent<Item>().names == pNom1)
            {
                if (o.GetComponent<Item>().itemRemplace != null)
                {
                    // The replacement is spawned only when no item with its names is already held.
                    if (!existeItem(o.GetComponent<Item>().itemRemplace))
                    {
                        GameObject newItem;
                        newItem = Instantiate(o.GetComponent<Item>().itemRemplace);
                        newItem.GetComponent<Item>().state = 0;
                        newItem.name = newItem.GetComponent<Item>().names;
                    }
                }
                Destroy(o);
                listaItems.Remove(o);
                break;
            }
        }
        foreach (GameObject o in listaItems)
        {
            if (o.GetComponent<Item>().names == pNom2)
            {
                if (o.GetComponent<Item>().itemRemplace != null)
                {
                    if (!existeItem(o.GetComponent<Item>().itemRemplace))
                    {
                        GameObject newItem;
                        newItem = Instantiate(o.GetComponent<Item>().itemRemplace);
                        newItem.GetComponent<Item>().state = 0;
                        newItem.name = newItem.GetComponent<Item>().names;
                    }
                }
                Destroy(o);
                listaItems.Remove(o);
                break;
            }
        }
        Reset();
        ShowItems();
    }

    //Metodo que encuentra el item a combinar de la lista de items privada y la de la zona en que se activa el Drag del objeto
    public void ChangeStateConv(string pNomb)
    {
        string nom = DragIcon.names;
        bool convi = false;
        //Recorrer lista de convinados buscando por los dos nombres
        foreach (GameObject o in ItemConvinados)
        {
            string conv1 = o.GetComponent<Item>().nameConvinado1;
            string conv2 = o.GetComponent<Item>().nameConvinado2;
            if ((conv1 == nom && conv2 == pNomb) || (conv2 == nom && conv1 == pNomb))
            {
                o.GetComponent<Item>().state = 0;
                FindConvinado(conv1, conv2);
                // existeItem compares names, so an already-held combined item is not added again.
                if (!existeItem(o))
                {
                    GameObject newItem;
                    newItem = Instantiate(o);
                    newItem.name = o.GetComponent<Item>().names;
                    AddItems(newItem);

                }

                dragedIcon = false;
                DragIcon = null;
                convi = true;

            }
        }
        if (!convi)
        {
            this.DragIcon.gameObject.GetComponent<Image>().enabled = true;
            this.dragedIcon = false;
            this.DragIcon = null;
            this.DragIconInv.SetActive(false);
        }

        // Iterates over a copy so duplicates can be removed from listaItems during the loop. Every
        // copy of a name that appears more than once is destroyed, not just the extras.
        foreach (GameObject o in new List<GameObject>(listaItems))
        {
            if (countItemInventary(o) > 1)
            {
                Destroy(o);
                listaItems.Remove(o);
            }
        }
        Reset();
        ShowItems();

    }

    /// <summary>
    /// Every listed item is destroyed, shown in a slot or not, and the list is cleared before the
    /// slot children are destroyed below.
    /// </summary>
    public void CleanItemsInventary()
    {
        foreach (GameObject o in listaItems)
        {
            Destroy(o);
        }
        listaItems.Clear();
        foreach (GameObject o in listSlots)
        {
            Item[] itemInSlot = o.GetComponentsInChildren<Item>(true);
            if (itemInSlot.Length > 0)
            {

                Destroy(itemInSlot[0].gameObject);
            }
        }
    }

    public void ShowHideInventary()
    {
        GetComponent<CheckOutMenu>().ShowHideInventary();
    }

    public void HideInventary()
    {
        GetComponent<CheckOutMenu>().HideInventary();
    }

    public void HideInv(float timeClose)
    {
        GetComponent<CheckOutMenu>().CloseInventary(timeClose);
    }

    // Use this for initialization
    private void Awake()
    {
        intance = this;
    }
    void Start()
    {
        ShowItems();
    }

    /// <summary>
    /// Moves the drag icon to the mouse, offset by dipx and dipy, and hides the source slot's image
    /// while dragging. A right click cancels the drag.
    /// </summary>
    void Update()
    {
        if (dragedIcon)
        {
            Vector3 mousePosition;
            
            mousePosition = Input.mousePosition;
            DragIconInv.GetComponent<Image>().sprite = DragIcon.gameObject.GetComponent<Image>().sprite;
            DragIconInv.transform.position = new Vector3(mousePosition.x + dipx, mousePosition.y - dipy, 0);
            DragIconInv.SetActive(true);
            this.DragIcon.gameObject.GetComponent<Image>().enabled = false;

            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                DragIconInv.SetActive(false);
                this.DragIcon.gameObject.GetComponent<Image>().enabled = true;
                DragIcon = null;
                this.DragIconInv.SetActive(false);
                this.dragedIcon = false;
            }

        }
    }

}
