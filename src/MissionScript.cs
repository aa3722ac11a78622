/*
 * Keeps up to seven UI Text rows of missions, counted by cant_missions, along with the mission ids
 * behind them, and plays pen animations to write or strike rows. The public calls only set a flag
 * and a row position. Update then runs one job at a time, checking in this order: single delete,
 * single write, list write, list delete. Each job waits for the panel Animator to reach "Showed",
 * triggers the row's animators, and scheduling Reset ends it. After the panel returns to "Idle" or
 * "Hide", finished rows are cleared and compacted. Row texts are read from text_mission_es or
 * text_mission_en by mission id, chosen by the "Lang" PlayerPrefs value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class MissionScript : MonoBehaviour {
	/// <summary>
	/// Singleton set in Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static MissionScript Instance;

	// UIMissions
	public List<Text> missions;
	/// <summary>
	/// Ids of the shown missions. UpdateMissionsLanguage reads them as lining up with the rows by
	/// index.
	/// </summary>
	public List<int> idsMission;
	/// <summary>
	/// AddMissionCompleted skips duplicates.
	/// </summary>
	public List<int> idsMissionCompleted;

	// Textos
	public List<string> text_mission_es;
	/// <summary>
	/// Both text lists are indexed by mission id, not by row.
	/// </summary>
	public List<string> text_mission_en;

	//Tareas
	private Queue<int> id_missionsToInclude = new Queue<int>();
	/// <summary>
	/// Ids still to strike in the current list delete; DeleteListMissionInPanel takes one per row.
	/// </summary>
	private Queue<int> id_missionsToDelete = new Queue<int>();
	/// <summary>
	/// Rows already struck, which are cleared in the "Hide" branch of Update.
	/// </summary>
	private Queue<int> pos_missionsToDelete = new Queue<int>();
	/// <summary>
	/// Holds the same ids as id_missionsToDelete, but is kept until cleanup so they can be removed
	/// from idsMission after the animation.
	/// </summary>
	private Queue<int> missionsToClearPanel = new Queue<int>();

	//Calculos
	private int cant_missions = 0;
	/// <summary>
	/// A value of -1 means no job is using that position.
	/// </summary>
	private int delete_mission_pos = -1;
	private int write_mission_pos = -1;
	private int write_List_missions_pos = -1;
	private int delete_List_missions_pos = -1;

	/// <summary>
	/// False from DeleteListMissions until the list-delete cleanup in the "Hide" state has run.
	/// </summary>
	public bool end_Delete_List_Missions = true;

	// Misiones UI
	public bool delete_mission = false;
	private bool playing_delete_animation = false;

	public bool write_mission = false;

	// Lista de misiones en la escena
	public bool write_List_missions = false;
	public bool delete_List_missions = false;

	private bool playing_write_animation = false;
	private bool playing_List_write_animation = false;
	private bool playing_List_delete_animation = false;
	/// <summary>
	/// Set once the pen has reached its end state, so that a later "Idle" state means the job is
	/// finished.
	/// </summary>
	private bool reset_pen_position = false;

	private Animator animator;
	private string text_missionToInclude = string.Empty;

	private int lastId = 0;
	private int lastId1 = 0;

	void Awake () 
	{
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject);
		}
		animator = GetComponent<Animator> (); // Con la libreria de UnityEngine.Animator se puede obtener el Animator de la posicion actual
	}

	// Se ajusta la estructura, para que se ordenen todos los items (la idea es que no exista espacio en blanco, entre cada task)
	void Update () {
		if (delete_mission && delete_mission_pos != -1) {
			
			missions[delete_mission_pos].transform.FindChild("Delete").gameObject.SetActive(true);
			transform.FindChild ("Big_Pen").gameObject.SetActive (false);
			// CheckOutMenu is disabled so it can't change "Show" during the animation; Reset
			// enables it again.
			GetComponent<CheckOutMenu> ().enabled = false;

			animator.SetBool ("Show", true);

			// The first animator found is the pen, whose states this branch tracks; the second
			// gets the same Delete trigger.
			Animator[] animators = missions [delete_mission_pos].gameObject.GetComponentsInChildren<Animator> ();
		
			if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Showed") && !playing_delete_animation) {
				animators [0].SetTrigger ("Delete");
				animators[1].SetTrigger("Delete");
				playing_delete_animation = true;
			} else if (playing_delete_animation) {
				if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Deleted")) {
					animators [0].SetTrigger ("Reset");
					reset_pen_position = true;
				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Idle") && reset_pen_position && !IsInvoking ("Reset")) {
					// IsInvoking stops Reset from being scheduled again on the following Idle
					// frames.
					Invoke ("Reset", 0.5f);
					delete_mission = false;
				}
			}

		} else if (write_mission && write_mission_pos != -1) {
			missions[write_mission_pos].transform.FindChild("Delete").gameObject.SetActive(true);
			transform.FindChild ("Big_Pen").gameObject.SetActive (false);
						
			GetComponent<CheckOutMenu> ().enabled = false;

			animator.SetBool ("Show", true);
			Animator[] animators = missions [write_mission_pos].gameObject.GetComponentsInChildren<Animator> ();

			if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Showed") && !playing_write_animation) {
				animators [0].SetTrigger ("Write");
				playing_write_animation = true;
			} else if (playing_write_animation) {
				if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Pen_Write_Task")) {
					animators [0].SetTrigger ("Reset");
					reset_pen_position = true;
				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Idle") && reset_pen_position && !IsInvoking ("Reset")) {
					Invoke ("Reset", 0.5f);
					write_mission = false;
				}
			}
		}else if (write_List_missions && write_List_missions_pos != -1) {
			missions[write_List_missions_pos].transform.FindChild("Delete").gameObject.SetActive(true);
			transform.FindChild ("Big_Pen").gameObject.SetActive (false);

			GetComponent<CheckOutMenu> ().enabled = false;

			animator.SetBool ("Show", true);
			Animator[] animators = missions [write_List_missions_pos].gameObject.GetComponentsInChildren<Animator> ();

			if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Showed") && !playing_List_write_animation) {
				
				animators [0].SetTrigger ("Write");
				// Fills the row at cant_missions with the next queued id's text, which keeps it in
				// step with write_List_missions_pos.
				ShowListMissionInPanel ();
				playing_List_write_animation = true;
			
			} else if (playing_List_write_animation) {
				
				if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Pen_Write_Task")) {
					
					animators [0].SetTrigger ("Reset");

				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Write")) {
					
					reset_pen_position = true;

				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Idle") && reset_pen_position) {
					
					// While ids remain, the next row is taken and the flags are cleared so the
					// "Showed" branch writes it. For example, three ids starting at row 2 write
					// rows 2, 3 and 4, and then Reset runs.
					if (id_missionsToInclude.Count > 0) {

						missions[write_List_missions_pos].transform.FindChild("Delete").gameObject.SetActive(false);
						write_List_missions_pos++;
						playing_List_write_animation = false;
						reset_pen_position = false;

					} else if (!IsInvoking ("Reset")) {
						
						Invoke ("Reset", 0.5f);
						write_List_missions = false;

					}
				}
			}

		} else if (delete_List_missions && delete_List_missions_pos != -1) {
			
			missions[delete_List_missions_pos].transform.FindChild("Delete").gameObject.SetActive(true);
			transform.FindChild ("Big_Pen").gameObject.SetActive (false);

			GetComponent<CheckOutMenu> ().enabled = false;

			animator.SetBool ("Show", true);
			Animator[] animators = missions [delete_List_missions_pos].gameObject.GetComponentsInChildren<Animator> ();

			if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Showed") && !playing_List_delete_animation) {
								
				animators [0].SetTrigger ("Delete");
				animators [1].SetTrigger ("Delete");
				DeleteListMissionInPanel ();
				playing_List_delete_animation = true;

			}else if (playing_List_delete_animation) {

				if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Pen")) {
					
					animators [0].SetTrigger ("Reset");

				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Deleted")) {
					
					reset_pen_position = true;

				} else if (animators[0].GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Idle") && reset_pen_position) {
					
					// The next row is found by looking up the next queued id in idsMission, which
					// still holds every id until the cleanup.
					if (id_missionsToDelete.Count > 0) {

						pos_missionsToDelete.Enqueue (delete_List_missions_pos);

						for (int i = 0; i < idsMission.Count; i++) {
							
							if(idsMission[i] == id_missionsToDelete.Peek()){

								delete_List_missions_pos = i;
								break;

							}
						}

						playing_List_delete_animation = false;
						reset_pen_position = false;

					} else {
						
						// The last struck row is recorded; the cleanup in the "Hide" state then
						// waits for the empty id queue.
						pos_missionsToDelete.Enqueue (delete_List_missions_pos);
						id_missionsToDelete.Clear ();

						if (!IsInvoking ("Reset")) {

							Invoke ("Reset", 0.5f);
							delete_List_missions = false;
						}
					}
				}
			}

		} else if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Idle")) {
			if (!transform.FindChild ("Big_Pen").gameObject.activeSelf) {
				transform.FindChild ("Big_Pen").gameObject.SetActive (true);
			}

			// After a single delete, the row's second animator and fill image are reset and its
			// text is cleared before compacting.
			if (delete_mission_pos != -1) {
				missions [delete_mission_pos].gameObject.GetComponentsInChildren<Animator> () [1].SetTrigger ("Reset");
				missions [delete_mission_pos].gameObject.GetComponentsInChildren<Image> () [1].fillAmount = 0f;
				missions [delete_mission_pos].transform.FindChild ("Delete").gameObject.SetActive (false);
				missions [delete_mission_pos].text = string.Empty;
				ReorganizeMissions ();
				delete_mission_pos = -1;
			} else if (write_mission_pos != -1) {
				missions[write_mission_pos].transform.FindChild("Delete").gameObject.SetActive(false);
				write_mission_pos = -1;
			} else if (write_List_missions_pos != -1 ) {
				missions[write_List_missions_pos].transform.FindChild("Delete").gameObject.SetActive(false);
			}

		} else if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == Animator.StringToHash ("Hide")) {
			if (id_missionsToDelete != null) {
				// The flag makes this cleanup run once per list delete, even though "Hide" lasts
				// for several frames.
				if (id_missionsToDelete.Count == 0 && !end_Delete_List_Missions)
				{
					Debug.Log ("Entro");
					// ReorganizeMissions frees one row; the others cleared in this loop are freed here.
					cant_missions -= pos_missionsToDelete.Count - 1;
					// With three struck rows, cant_missions drops by 2 here and by 1 in
					// ReorganizeMissions, 3 in total.
					while (pos_missionsToDelete.Count != 0) {
						int pos = pos_missionsToDelete.Dequeue ();

						// Ids are removed by value, in the order they were requested.
						idsMission.Remove (missionsToClearPanel.Dequeue ());

						// The Length checks skip index access on rows with fewer than two
						// animators or images.
						if (missions [pos].gameObject.GetComponentsInChildren<Animator> ().Length > 1) {
							missions [pos].gameObject.GetComponentsInChildren<Animator> () [0].SetTrigger ("Reset");
						}
						if (missions [pos].gameObject.GetComponentsInChildren<Image> ().Length > 1) {
							missions [pos].gameObject.GetComponentsInChildren<Image> () [1].fillAmount = 0f;
						}
							
						missions [pos].transform.FindChild ("Delete").gameObject.SetActive (false);
						missions [pos].text = string.Empty;
					}

					ReorganizeMissions();
					delete_List_missions_pos = -1;
					end_Delete_List_Missions = true;
				}
			}
		}
	}

	public void AddMissionId(int id)
	{
		idsMission.Add (id);
	}

	public void AddMissionCompleted(int id){
	
		if (!idsMissionCompleted.Contains (id)) {
			idsMissionCompleted.Add (id);
		}
	}

	public void DeleteIdMissionsCompleted(int id)
	{
		idsMissionCompleted.Remove (id);
	}

	// Funcion para agregar misiones conocidas
	public void AddMission (string pMission){
		// The row at cant_missions is filled. Once seven rows are in use, the call is ignored.
		if (cant_missions < 7) {

			missions [cant_missions].text = pMission;

			write_mission_pos = cant_missions;
			write_mission = true;

			cant_missions++;
		}
	}

	public void AddItemListMission(string pMission){
		
		if (cant_missions < 7) {
		
			missions [cant_missions].text = pMission;
			cant_missions++;

		}
	}

	/// <summary>
	/// Only lists of fewer than 7 ids that fit in the free rows are accepted.
	/// </summary>
	public void AddListMissions(List<int> pMissions){
		
		// For example, with 4 rows in use a list of 3 ids is accepted (4 + 3 = 7), but a list of 4
		// is rejected.
		if (pMissions.Count < 7 && cant_missions + pMissions.Count <= 7) {

			id_missionsToInclude = new Queue<int> ();

			foreach(int mission in pMissions){
				// Ids join idsMission at once, while their texts appear one row at a time in
				// Update.
				AddMissionId (mission);
				id_missionsToInclude.Enqueue(mission);
			}

			write_List_missions_pos = cant_missions;
			write_List_missions = true;

		}
	
	}

	public void DeleteListMissions(List<int> pMissions){

		end_Delete_List_Missions = false;

		if (pMissions.Count < 7) {

			id_missionsToDelete = new Queue<int> ();
			pos_missionsToDelete = new Queue<int> ();
			missionsToClearPanel = new Queue<int> ();

			foreach (int mission in pMissions) {
				id_missionsToDelete.Enqueue (mission);
				missionsToClearPanel.Enqueue (mission);
				// Ids are marked completed when the request is made, not after the animation.
				AddMissionCompleted (mission);
			}

			// Only the first id's row is found here. If that id isn't in idsMission, no job
			// starts.
			for (int i = 0; i < idsMission.Count; i++) {
				if (idsMission [i] == id_missionsToDelete.Peek ()) {
					delete_List_missions_pos = i;
					delete_List_missions = true;
					break;
				}
			}
		}
	}

	public void ShowListMissionInPanel(){
		if (PlayerPrefs.GetInt ("Lang") == 0) {
			text_missionToInclude = text_mission_es [id_missionsToInclude.Dequeue ()];
		} else if (PlayerPrefs.GetInt ("Lang") == 1) {
			text_missionToInclude = text_mission_en [id_missionsToInclude.Dequeue ()];
		}
		AddItemListMission (text_missionToInclude);
	}

	/// <summary>
	/// The row itself is not cleared here; this only takes the next id and looks up its text.
	/// </summary>
	public void DeleteListMissionInPanel(){
		int pos = id_missionsToDelete.Dequeue ();

		if (PlayerPrefs.GetInt ("Lang") == 0) {
			text_missionToInclude = text_mission_es [pos];
		} else if (PlayerPrefs.GetInt ("Lang") == 1) {
			text_missionToInclude = text_mission_en [pos];
		}
	}

	// Funcion para terminar misiones conocidas
	public void endMission(string pMission){
		
		// The first row whose text matches is chosen, and the id at the same index is removed at
		// once. If no row matches, nothing happens.
		for (int i = 0; i < missions.Count; i++)
		{
			if (missions[i].text == pMission){

				delete_mission_pos = i;
				delete_mission = true;
				idsMission.RemoveAt(i);
				break;
			}
		}

	}

	// Funcion para reorganizar las misiones, despues de borrar alguna
	private void ReorganizeMissions(){
		// Se recorren las misiones para ordenarlas de abajo hacia arriba y sin dejar espacios vacios entre misiones
		for(int i = 0; i < missions.Count; i++)
		{
			// Si la posicion actual NO esta vacia
			if(missions[i].text != string.Empty)
			{
				// Se vuelve a recorrer el arreglo de misiones
				for(int j = 0; j < i; j++)
				{
					// Si el texto de la posicion actual ya esta vacio
					if(missions[j].text == string.Empty)
					{
						// Se mueve la mision actual a este espacio
						missions[j].text = missions[i].text;
						missions[i].text = string.Empty; // Se convierte el texto actual a un string vacio
						break; // Se corta la busqueda
					}
				}
			}
		}

		cant_missions--; // Reduzco la cantidad de misiones
	}

	private void Reset()
	{
		animator.SetBool ("Show", false);

		// Only the first playing flag that is set is cleared, in this order.
		if (playing_delete_animation) {
			playing_delete_animation = false;
		} else if (playing_write_animation) {
			playing_write_animation = false;
		}else if (playing_List_write_animation) {
			playing_List_write_animation = false;
		}else if (playing_List_delete_animation) {
			playing_List_delete_animation = false;
		}

		reset_pen_position = false;
		GetComponent<CheckOutMenu> ().enabled = true;
	}

	// Cargar todas las misiones
	public void LoadTextMissionsPanel(int[] list_IdMissions){

		idsMission.Clear ();
		int cont = 0;
		for (int i = 0; i < list_IdMissions.Length; i++) {
			
			if (list_IdMissions [i] != -1) {
				
				idsMission.Add (list_IdMissions [i]);
				cont++;
			}
		}

		cant_missions = cont;
		UpdateMissionsLanguage ();
	}

	public void LoadMissionsCompleted(int[] list_IdMissionsCompleted){

		idsMissionCompleted.Clear ();

		for (int i = 0; i < list_IdMissionsCompleted.Length; i++) {
			if (list_IdMissionsCompleted [i] != -1) {
				idsMissionCompleted.Add (list_IdMissionsCompleted [i]);
			}
		}
	}

	public void UpdateMissionsLanguage(){
		// Row i gets the text for idsMission[i]; rows past the id count keep their text.
		for (int i = 0; i < idsMission.Count; i++) {
			if (PlayerPrefs.GetInt ("Lang") == 0) {
				missions [i].text = text_mission_es[idsMission[i]];
			} else if (PlayerPrefs.GetInt ("Lang") == 1) {
				missions [i].text = text_mission_en[idsMission[i]];
			}
		}
	}

	/// <summary>
	/// Only the texts are cleared; cant_missions and the id lists stay as they were.
	/// </summary>
	public void ClearMissionsText(){
		foreach (Text mission in missions) {
			mission.text = string.Empty;
		}
	}
}
