/*
 * Runs a clickable scene object that the player can pick up, investigate, talk to, or use an
 * inventory item on. Hovering swaps in an outline material and shows the name hint. In click mode
 * 0, a press held for half a second opens the shared interaction menu at the cursor, and releasing
 * dispatches to investigar, ToTake or hablar according to the menu's action. Taking, talking and
 * walking-to item use each start a coroutine that polls the player's movement every frame and acts
 * once the player has stopped. Item use and saved-state restore run the sibling State components
 * in order and stop at the first that reports a change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using GEMS;
using static Manager;

/// <summary>
/// Objetos que pueden ser recogidos
/// </summary>
public class Objects : GameEventListener
{
    public static Objects Intance = null;


    #region atributes

    /// <summary>
    /// Language index read by UpdateLanguaje and used directly to index the three-element text
    /// arrays, so a stored value outside 0–2 throws IndexOutOfRangeException on the next lookup.
    /// </summary>
    private int idioma;

    [HideInInspector]
    public int Id = -1;
    [HideInInspector]
    public string[] nombre = new string[3]; //Nombre del objeto que va a salir en la pista detrás del droid (INDICE 0 CATALAN; INDICE 1 CASTELLANO; INDICE 2 INGLES)
    [HideInInspector]
    public string[] Informacion = new string[3];//Informacion del objeto, esta informacion aparece en un globo (INDICE 0 CATALAN; INDICE 1 CASTELLANO; INDICE 2 INGLES)
    [HideInInspector]
    public string[] mensajeNegativo = new string[3];//Mensaje que aparece por si el objeto no puede ser recogido (INDICE 0 CATALAN; INDICE 1 CASTELLANO; INDICE 2 INGLES)
    [HideInInspector]
    public string[] mensajeNegativo1 = new string[3];//Mensaje que sale en el globo al hacer click en el objeto sin tener activado ninguna opcion (INDICE 0 CATALAN; INDICE 1 CASTELLANO; INDICE 2 INGLES)
    /// <summary>
    /// Inventory item name that triggers mensajeInteraccionItem in OnMouseDown; when this is empty,
    /// any dragged item triggers the message.
    /// </summary>
    public string nameItemInteraction = string.Empty;

    private float timeOnPressMouse;

    public GameObject hint = null; //Objeto que dependiendo del estado en el que se encuentre, visualizará un mensaje
    public Transform posGlobePlayer;

    //ESTADOS
    public bool puedoHablar;
    /// <summary>
    /// Checked by ToTake: true walks the player over and picks the object up, false refuses with
    /// mensajeNegativo.
    /// </summary>
    public bool puedoSerCogido;
    /// <summary>
    /// One-shot flag: investigar, hablar and a refused ToTake run executeActions and then clear it,
    /// so the actions fire once until a State sets it again.
    /// </summary>
    public bool executeActionInformation;

    /// <summary>
    /// When false, dropping an item here only shows the message; when true, the drop also runs
    /// State and ItemStateInv components.
    /// </summary>
    public bool canItemInteraction;
    /// <summary>
    /// True makes the player walk to posPlayerInteraction before the item use is resolved; false
    /// resolves it on the spot.
    /// </summary>
    public bool moveToObjectItemInteraction;
    public bool isGlobeInformationActive;

    public GameObject posPlayerInteraction;

    public bool recicle = false; //true si es un objeto reciclable

    public bool disableOnMouseEnter = false;

    public GameObject logoItems = null;

    public GameObject globeInteraction = null;

    public string[] mensajeInteraccionItem = new string[2];
	public string[] mensajeInteraccionAnyItem = new string[2];
    public string nameItemToCompletMission = string.Empty;

	/// <summary>
	/// Dependiendo de este valor, el objeto que represente en las misiones asignadas tendra algunos de los marcadores
	/// </summary>
	/// 0 = coger, 1 = dialogar, 2 = otros, 
	/// <remarks> 3 = no necesario pero esta reservado, por si se nesecita para algun uso en un futuro</remarks>
	private int tipo = 1; 

	public GameObject menuInformation = null; //Menu que se activa con el click de poder interactuar con un objeto

	public GameObject player = null;

	public GameObject lino_start_point_conversation = null;
	
	/// <summary>
	/// Passed unchanged to Player_Take.TakeObject when the player reaches the object.
	/// </summary>
	public int take_type;
	/// <summary>
	/// Each move_to_ flag keeps its coroutine's while loop alive; the coroutine clears it when the
	/// player arrives or when a new click is detected.
	/// </summary>
	private bool move_to_take;
	private bool move_to_speake;
	private bool move_to_investigate;
	private bool move_to_interaction;
	
	/// <summary>
	/// Set on arrival. Update keeps turning the player toward look_pos until SmoothLookAt returns
	/// true, and then clears it.
	/// </summary>
	private bool smooth_view;
	private Vector3 look_pos;
	
	/// <summary>
	/// Conversation node handed to Conversacion.BeginConversation when the player reaches the talk
	/// position.
	/// </summary>
	public int nodoConversacion;

	public Material outline_material;
	/// <summary>
	/// Material the renderer had before OnMouseEnter swapped in the outline; OnMouseExit puts it
	/// back.
	/// </summary>
	private Material default_material;

    /// <summary>
    /// -1 means taken, -2 means destroyed, 0 leaves the object as placed, and any other value is
    /// replayed through the State components in Iniciar.
    /// </summary>
    public int estado; //Estado del objeto
    public bool CumpleHito; //Si es que cumple alguna función con los hitos
    public int numberHito; //Numero de hito que se debe completar

    public bool CumpleMission; //Si influye en una misión
    public int numberMission; //Número de misión que hay que cumplir

    private float cont = 1f;


    public List<AssemblyCSharp.Action> executeActions = new List<AssemblyCSharp.Action>();

	#endregion

	#region methods

	/// <summary>
	/// Re-read before each text lookup, so a language change stored in PlayerPrefs applies
	/// immediately; a missing key reads as 0.
	/// </summary>
	void UpdateLanguaje(){
		idioma = PlayerPrefs.GetInt ("Lang");
	}

	IEnumerator CleanGlobe(){

		yield return new WaitForSeconds(4);

		yield return null;
	}

	/// <summary>
	/// Codes: 1 writes the name into the hint text; 2, 3 and 4 show Informacion, mensajeNegativo1
	/// and mensajeNegativo in the globe; any other value (OnMouseExit passes 0) clears the hint.
	/// Every branch requires hint to be set, even the globe ones that never touch it, otherwise
	/// only a warning is logged.
	/// </summary>
	public void SeeHint(int dato){
		UpdateLanguaje ();

		if (dato == 1 && hint != null) { //Nombre del objeto
			hint.GetComponent<Text>().text = nombre [idioma];
		} else if (dato == 2 && hint != null) { //Informacion del objeto
			SceneManager.ShowGlobeInformation(Informacion[idioma], true);
		} else if (dato == 3 && hint != null) { //Mensaje que aparece cuando no se puede interacturar con un objeto con el que es necesario interactuar 
			SceneManager.ShowGlobeInformation(mensajeNegativo1[idioma], true);
		} else if (dato == 4 && hint != null) { //Mensaje que aparece cuando se intenta recoger un objeto
			SceneManager.ShowGlobeInformation(mensajeNegativo[idioma], true);
		} else if (hint != null) {
			hint.GetComponent<Text>().text = string.Empty; //Texto vacio al salir del objeto con el mouse
		} else {
			Debug.LogWarning ("No assigned Tip");
		}
	}

	/// <summary>
	/// Toggles the menu. Reached through Invoke from OnMouseDown after 0.5 s, which OnMouseUp
	/// cancels, so only a held press gets here.
	/// </summary>
	public void activateMenu(){
		if (menuInformation.activeSelf == false) {
			SceneManager.Hint.SetActive(false);

			menuInformation.SetActive(true);
			// The loop starts at index 1, so the first Image found (the menu's own, if the root
			// has one) keeps its current active state; among the rest, only images named
			// "ImageActive" are turned on.
			Image [] images = menuInformation.GetComponentsInChildren<Image>(true);
			for(int i = 1;i < images.Length;i++){
				if(images[i].name == "ImageActive"){
					images[i].gameObject.SetActive(true);
				}else{
					images[i].gameObject.SetActive(false);
				}
			}
			if (menuInformation != null) {
				Vector3 mousePos = Input.mousePosition;

				// Screen-space mouse position with z forced to -1, which places the menu under the
				// cursor.
				menuInformation.transform.position = new Vector3(mousePos.x, mousePos.y, -1);
			RectTransform[] buttons = menuInformation.GetComponentsInChildren<RectTransform>(true);
			
				// Runs when either ability is missing and turns on every "ImageActive" image under
				// each RectTransform, including inactive ones.
				if(!puedoHablar ||  !puedoSerCogido) {
					foreach (RectTransform button in buttons){
						Image [] situation = button.GetComponentsInChildren<Image>(true);
						for(int i = 0;i < situation.Length;i++){
							if(situation[i].name == "ImageActive"){
								situation[i].gameObject.SetActive(true);
							}
						}
					}
				}
			}else {
				print ("No interaction menu assigned");
			}
		} else {
			// Closing path: restores the shared hint and hides the menu.
			SceneManager.Hint.SetActive(true);
			
			menuInformation.SetActive(false);
		}
	}

    /// <summary>
    /// Hides the mesh and disables the collider instead of destroying the object, so it stays in
    /// the scene but can no longer be seen or clicked. Only the first MeshRenderer found in the
    /// children is hidden.
    /// </summary>
    public void coger(){
        estado = -1;
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

	/// <summary>
	/// Lino analiza el objeto e indica que es un objeto que se puede guardar
	/// </summary>
	public void ToTake(){
		if (puedoSerCogido) {
			
			// Starts the walk here; MoveToTake waits until movement stops before doing the pickup.
			SceneManager.Player.GetComponent<Player_Movement>().MoveTo(gameObject.transform.position);
			move_to_take = true;
			StartCoroutine(MoveToTake());
		}else{
			SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
			SeeHint(4);
            if (executeActionInformation)
            {
                // The flag is cleared inside the loop, but foreach does not re-check it, so every
                // action still runs once and the flag ends up false.
                foreach (AssemblyCSharp.Action a in executeActions)
                {
                    SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState,a.canInteraction);
                    executeActionInformation = false;
                }
            }

		}
	}


	/// <summary>
	/// Each frame it checks for a new click first, then checks for arrival. Clearing the flag ends
	/// the loop at the next check, but the arrival test below still runs in the same pass.
	/// </summary>
	IEnumerator MoveToTake(){
		while (move_to_take) {
			if(SceneManager.Player.GetComponent<Player_Movement>().FirstClick){
				move_to_take = false;
				StopCoroutine(MoveToTake());
			}
			if (!SceneManager.Player.GetComponent<Player_Movement>().on_move) {
				look_pos = gameObject.transform.position;
				// The target height is set to the player's own height so the look-at turns the
				// player only around the vertical axis.
				look_pos.y = SceneManager.Player.transform.position.y;
				smooth_view = true;
				
				SceneManager.Player.GetComponent<Player_Take>().TakeObject(take_type);
				// The half-second wait lets the take animation start before the inventory icon
				// appears and the object disappears.
				yield return new WaitForSeconds(0.5f);
				GameObject newItem = Instantiate(logoItems);
				// The new icon starts in state 0, and its GameObject name is taken from Item.names
				// so it can be found by name later.
				newItem.GetComponent<Item>().state = 0;//Establece el estado naranja del objeto a true
				newItem.name = newItem.GetComponent<Item>().names;
				// Repeats what coger does: marks the object taken and hides it, leaving the
				// GameObject in place.
				estado = -1;
				gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
				gameObject.GetComponent<BoxCollider>().enabled = false;
                if (CumpleMission)
                {
                    GEHandler.CompleteMission.Try.Invoke(numberMission);
                }
				
				if (CumpleHito) {
					GEHandler.ExecuteHito.Try.Invoke( numberHito);
				}
                foreach (AssemblyCSharp.Action a in executeActions) {
                    SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState,a.canInteraction);
                }
			
				// Reuses code 4, so mensajeNegativo is also the text shown after a successful
				// take.
				SeeHint(4);//asigna texto en el globo de informacion instanciado
				// Toggles the inventory so the newly added item is visible.
				InvScript.intance.ShowHideInventary();
				move_to_take = false;
				StopCoroutine(MoveToTake());
				yield return null;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Lino trata de obtener informacion del objeto
	/// </summary>
	public void investigar(){
		// Stops any walk in progress, runs the one-shot actions if they are armed, and then shows
		// Informacion.
		SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement ();
        if (executeActionInformation)
        {
            foreach (AssemblyCSharp.Action a in executeActions)
            {
                SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState,a.canInteraction);
                executeActionInformation = false;
            }
        }
		SeeHint (2);
	}

	/// <summary>
	/// The one-shot actions run before the puedoHablar check, so they fire whether or not the
	/// conversation can start.
	/// </summary>
	public void hablar(){
        if (executeActionInformation)
        {
            foreach (AssemblyCSharp.Action a in executeActions)
            {
                SceneManager.ExecuteAction(a.type, a.nameObject, a.findObjectLocalScene, a.nameSceneToLoadData, a.newState,a.canInteraction);
                executeActionInformation = false;
            }
        }
		if (!puedoHablar) {
			SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement ();
			SeeHint(3);
		} else {
			SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement ();
			// The player walks to the conversation start point rather than to the object, so
			// lino_start_point_conversation must be set whenever puedoHablar is true.
			SceneManager.Player.GetComponent<Player_Movement>().MoveTo (lino_start_point_conversation.transform.position);
			move_to_speake = true;
			StartCoroutine(MoveToSpeake());
		
		}
	}

	/// <summary>
	/// Same polling pattern as MoveToTake. On arrival the player turns toward the object, the
	/// conversation starts at nodoConversacion, and StopInteraction is raised.
	/// </summary>
	IEnumerator MoveToSpeake(){
		while (move_to_speake) {
			if(SceneManager.Player.GetComponent<Player_Movement>().FirstClick){
				move_to_speake = false;
				StopCoroutine(MoveToSpeake());
			}
			if (!SceneManager.Player.GetComponent<Player_Movement>().on_move) {
				look_pos = gameObject.transform.position;
				look_pos.y = SceneManager.Player.transform.position.y;
				smooth_view = true;
				
				move_to_speake = false;
				
				gameObject.GetComponent<Conversacion>().BeginConversation(nodoConversacion);
				GEHandler.StopInteraction.Try.Invoke();
				StopCoroutine(MoveToSpeake());
				yield return null;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Iniciar el objeto con el estado guardado
	/// </summary>
	/// <param name="saveState">Estado guardado</param>
	public void Iniciar(int saveState){

		estado = saveState;
		if (estado == -1) {//el objeto ha sido cogido
			if(!InvScript.intance.existeItem(logoItems)){//Entrar si es que el item no existe en el inventario
				coger ();
			} else{//El item ya existe en el inventario por lo que el objeto debe ser destruido
				gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
				gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		} else if (estado == -2) {//El objeto ha sido destruido
			Destroy(gameObject);
		}else if (estado != 0) {//Ejecutar el estado que el objeto a tenido
			// For any other number, the State components are tried in component order and the
			// first whose Ejecutar returns true wins. Example: estado 3 with a StateAnimation for
			// 5 and then a StateModel for 3: the first returns false, so the second replaces the
			// model.
			State [] states = GetComponents<State>();
			foreach(State state in states){
				bool refreshed = state.Ejecutar(estado);
				if(refreshed)
					break;
			}
		}

	}

    /// <summary>
    /// Posicionar los objetos en las posiciones predefinidas
    /// </summary>
    /// <param name="pos">Posicion</param>
	public void InitObjectPosition(float[] pos){
		// Expects at least three elements, read as the world x, y and z.
		gameObject.transform.position = new Vector3 (pos [0],pos [1],pos [2]);
	}

	#endregion

	#region stats

	/// <summary>
	/// Each reference is filled from SceneManager only when the Inspector left it empty, so values
	/// assigned in the Inspector take precedence.
	/// </summary>
	void Start () {
        posGlobePlayer = SceneManager.posGlobePlayer;

		if (hint == null) {
			hint = SceneManager.Hint;
		}
	
		if (menuInformation == null) {
			menuInformation = SceneManager.MenuInteraccion;
		}
	
		if (player == null) {
			player = SceneManager.Player;
		}

        if (globeInteraction == null)
        {
            globeInteraction = SceneManager.GlobesInformation;
        }
	}

	void Update () {
		if (smooth_view) {
			if (SceneManager.Player.GetComponent<Player_Movement> ().SmoothLookAt (look_pos)) {			
				smooth_view = false;
                Debug.Log("Marta Ruiz Soler");
			}
		}

		// When another menu is the active one, this object's interaction menu is closed every
		// frame.
		if (SceneManager.current_active_menu != null && SceneManager.current_active_menu.activeSelf) {
			if(menuInformation != null){
				menuInformation.SetActive(false);
			}
		}

        
	}

    void OnMouseEnter()
    {
        // Tries a MeshRenderer on this GameObject first and falls back to a SkinnedMeshRenderer.
        // With neither, only the cursor and hint change.
        if (GetComponent<MeshRenderer>())
        {
            default_material = GetComponent<MeshRenderer>().material;
            if (outline_material != null)
            {
                // The object's texture is copied into the outline material before the swap, so the
                // highlighted object keeps its own texture.
                outline_material.mainTexture = default_material.mainTexture;
                GetComponent<MeshRenderer>().material = outline_material;
            }
        }
        else
        {
            if (GetComponent<SkinnedMeshRenderer>())
            {
                default_material = GetComponent<SkinnedMeshRenderer>().material;
                if (outline_material != null)
                {
                    outline_material.mainTexture = default_material.mainTexture;
                    GetComponent<SkinnedMeshRenderer>().material = outline_material;
                }
            }
        }

        Cursor.SetCursor(SceneManager.Over_Cursor_Texture, Vector2.zero, CursorMode.Auto);

        // Interaction mode read from PlayerPrefs; hover feedback applies only in mode 0. An item
        // being dragged switches the icon sprite instead of showing the name.
        int clickMode = PlayerPrefs.GetInt("Interaccion");

        if (clickMode == 0)
        {
            if (InvScript.intance.dragedIcon)
            {
                InvScript.intance.DragIcon.GetComponent<Item>().changeInSprite(1);
            }
            else
            {
                SeeHint(1);
            }
        }
    }

    void OnMouseExit()
    {
        // Puts back the material saved by OnMouseEnter and restores the normal cursor.
        if (GetComponent<MeshRenderer>())
        {
            GetComponent<MeshRenderer>().material = default_material;
        }
        else
        {
            if (GetComponent<SkinnedMeshRenderer>())
            {
                GetComponent<SkinnedMeshRenderer>().material = default_material;
            }
        }
        Cursor.SetCursor(SceneManager.Normal_Cursor_Texture, Vector2.zero, CursorMode.Auto);

        int clickMode = PlayerPrefs.GetInt("Interaccion");

        if (clickMode == 0)
        {
            if (InvScript.intance.dragedIcon)
            {
                InvScript.intance.DragIcon.GetComponent<Item>().changeInSprite(0);
            }
            else
            {
                // Any code other than 1–4 clears the hint text.
                SeeHint(0);
            }
        }

    }

	#region interaction mode 1
	void OnMouseDown(){
        int clickMode = PlayerPrefs.GetInt("Interaccion");

		// Three cases: an item dropped while canItemInteraction is false only shows the message;
		// an item dropped while it is true also resolves the use; with no item dragged, mode 0
		// schedules the menu.
		if(InvScript.intance.dragedIcon && !canItemInteraction){
			UpdateLanguaje();
			
			string itemName = InvScript.intance.DragIcon.GetComponent<Item>().names;

			// The message appears when the dragged item matches nameItemInteraction, or for any
			// item when nameItemInteraction is empty.
			if(mensajeInteraccionItem[idioma].Length > 0 ){
				SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
                if (nameItemInteraction.Length > 0 && nameItemInteraction == itemName)
                {
                    StopCoroutine("LocateBalloon");
                    SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);
                }
                else if (nameItemInteraction.Length == 0){
                    StopCoroutine("LocateBalloon");
			        SceneManager.ShowGlobeInformation (mensajeInteraccionItem [idioma], true);
                }
			}
		} else if (InvScript.intance.dragedIcon && canItemInteraction){
			UpdateLanguaje();
			
			string itemName = InvScript.intance.DragIcon.GetComponent<Item>().names;
            if (mensajeInteraccionItem[idioma].Length > 0)
            {
                if (nameItemInteraction.Length > 0 && nameItemInteraction == itemName)
                {
                    SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);
                }
                else if (nameItemInteraction.Length == 0)
                {
                    SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);
                }
            }
			
			// Immediate resolution: the matching item completes the mission, the object's State
			// components react to the item name, and then the dragged item's ItemStateInv
			// components react to this object's localized name.
			if(!moveToObjectItemInteraction){
                if (CumpleMission && nameItemToCompletMission == itemName)
                {
                    GEHandler.CompleteMission.Try.Invoke(numberMission);
                }

                SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();

                State [] states = GetComponents<State>();
                bool refreshed = false;
                foreach(State state in states){
                    refreshed = state.Ejecutar(itemName);
                    if(refreshed)
                        break;
                }
                
                ItemStateInv [] itemStateInvs = InvScript.intance.DragIcon.GetComponents<ItemStateInv>();
                bool refreshedinv = false;
                foreach(ItemStateInv itemStateInv in itemStateInvs){
                    refreshedinv = itemStateInv.Ejecutar(nombre[idioma]);
                    if(refreshedinv)
                        break;
                }
                
                // Only an object-side change calls MakeContact. A change on the item side alone
                // leads to nothing further here.
                if(!refreshedinv){
                    if(refreshed){
                        InvScript.intance.MakeContact();
                    }
                }
                
                // Neither side reacted: show the delayed message and play the negative animation,
                // unless its Animator bool is already set.
                if (!refreshedinv && !refreshed)
                {
                    SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();

                    if (mensajeInteraccionItem[idioma].Length > 0)
                    {
                        if (nameItemInteraction.Length > 0 && nameItemInteraction == itemName)
                        {
                            // showGlobe waits 0.5 s and re-enables the globe panel first.
                            StartCoroutine(showGlobe());
                        }
                        else if (nameItemInteraction.Length == 0){
                            StartCoroutine(showGlobe());
                        }
                    }
                    if (!SceneManager.Player.GetComponent<Animator>().GetBool("lino negativa_no_puede_hacer_nada"))
                    {
                        SceneManager.Player.GetComponent<Player_Take>().NegativeAction(2);
                    }
                }
                else if (refreshedinv && refreshed)
                {
                    SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();

                    if (mensajeInteraccionItem[idioma].Length > 0)
                    {
                        if (nameItemInteraction.Length > 0 && nameItemInteraction == itemName)
                        {
                            SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);
                        }
                        else if (nameItemInteraction.Length == 0)
                        {
                            SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);
                        }
                    }
                }
			} else {
				// The item use is resolved later by ExecuteStateObject, once the player has
				// reached posPlayerInteraction.
				SceneManager.Player.GetComponent<Player_Movement>().MoveTo(posPlayerInteraction.transform.position);
				move_to_interaction = true;
				StartCoroutine(MoveToInteraction());
			}
		} else if (clickMode == 0){
			// The 0.5 s delay is cancelled by OnMouseUp, so a quick click never opens the menu,
			// while a held press opens it and the release then reads the chosen action.
			Invoke("activateMenu",0.5f);
		}
	}

    /// <summary>
    /// Same polling pattern as the other move coroutines. On arrival it resolves the item use,
    /// provided an item is still being dragged.
    /// </summary>
    IEnumerator MoveToInteraction()
    {
        while (move_to_interaction)
        {
            if (SceneManager.Player.GetComponent<Player_Movement>().FirstClick)
            {
                move_to_interaction = false;
                StopCoroutine(MoveToInteraction());
            }
            if (!SceneManager.Player.GetComponent<Player_Movement>().on_move)
            {
                move_to_interaction = false;

                //Ejecutar el estado del objeto
                ExecuteStateObject();

                StopCoroutine(MoveToInteraction());
                yield return null;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The same resolution as the immediate branch of OnMouseDown, minus the globe messages. If the
    /// drag has ended during the walk, nothing happens. nombre is indexed with the idioma last
    /// read.
    /// </summary>
    void ExecuteStateObject()
    {
        if (InvScript.intance.dragedIcon)
        {
            string inventaryName = InvScript.intance.DragIcon.GetComponent<Item>().names;

            if (CumpleMission && nameItemToCompletMission == inventaryName)
            {
                GEHandler.CompleteMission.Try.Invoke(numberMission);
            }

            State[] states = GetComponents<State>();
            bool refreshed = false;
            foreach (State state in states)
            {
                refreshed = state.Ejecutar(inventaryName);
                if (refreshed)
                    break;
            }

            ItemStateInv[] itemStateInvs = InvScript.intance.DragIcon.GetComponents<ItemStateInv>();
            bool refreshedinv = false;
            foreach (ItemStateInv itemStateInv in itemStateInvs)
            {
                refreshedinv = itemStateInv.Ejecutar(nombre[idioma]);
                if (refreshedinv)
                    break;
            }

            if (!refreshedinv)
            {
                if (refreshed)
                {
                    InvScript.intance.MakeContact();
                }
            }

            if (!refreshedinv && !refreshed && !SceneManager.Player.GetComponent<Animator>().GetBool("lino negativa_no_puede_hacer_nada"))
            {
                SceneManager.Player.GetComponent<Player_Take>().NegativeAction(2);
            } 
        }
    }

	void OnMouseUp(){
        int clickMode = PlayerPrefs.GetInt("Interaccion");

        if (clickMode == 0)
        {
            // Cancelling here is what separates a click from a held press: the menu opens only if
            // 0.5 s passed before release.
            CancelInvoke("activateMenu");
     
			SceneManager.Hint.SetActive(true);
			
			if(menuInformation != null && menuInformation.activeSelf){
				// Reads the action from the first InfoMenuInteraction under the menu. Only
				// "Informacion", "Coger" and "Hablar" dispatch, and the menu closes in every case.
				if(menuInformation.GetComponentInChildren<InfoMenuInteraction>().itAccion("Informacion")){
					investigar();
				}else if(menuInformation.GetComponentInChildren<InfoMenuInteraction>().itAccion("Coger")){
					ToTake();
				}else if(menuInformation.GetComponentInChildren<InfoMenuInteraction>().itAccion("Hablar")){
					hablar();
				}
				menuInformation.SetActive(false);
			}
        }
	}
	#endregion

    /// <summary>
    /// Delays the item message by half a second and makes sure the globe panel is active before
    /// filling it.
    /// </summary>
    IEnumerator showGlobe()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.GlobesInformation.SetActive(true);

        SceneManager.ShowGlobeInformation(mensajeInteraccionItem[idioma], true);

        yield return null;
    }

	#endregion

}
