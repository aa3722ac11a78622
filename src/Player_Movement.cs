using static Manager;
using UnityEngine;

/// <summary>
/// Click moves the character on the NavMesh: a single click walks, a second click within
/// dclic_sensitivity seconds trots. It also drives idle animations and footstep audio.
/// </summary>
public class Player_Movement : MonoBehaviour {


	public bool FirstClick{
		get{
			return firs_click;
		}
	}

	public Camera activa;
	public float walk_speed = 1.0f;
	public float run_speed = 4.0f;
	public float troot_speed = 2.5f;
	public float dclic_sensitivity = 0.2f;
	public float smooth_rotation_factor = 5f;
	public float idles_time = 20;
	public float walk_audio_repeat_time = 0.5f;
	public float troot_audio_repeat_time = 0.5f;
	private bool stopped=true;
	public AudioClip step_audio_clip;
	private Animator animator;
	private NavMeshAgent agent;
	private AudioSource audio_source;
	private RaycastHit hit;
	public bool on_move=false;
	public bool outside=false;
	private bool raycast_hit=false;
	private bool firs_click = false;
	public bool on_block = false;
	private float first_click_time;
	private bool smoot_view = false;
	private Vector3 previousCorner, currentCorner;
	private float lengthSoFar;
	private int corner_pos;

	// Use this for initialization
	void Start () {
		//Get Components
		animator = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		audio_source = GetComponent<AudioSource> ();
		//Start iddles repeat
		InvokeRepeating("Idles",idles_time,idles_time);
		activa = UI_Manager.Instance.Main_Camera.GetComponent<Camera>();
	}
	// Update is called once per frame
	void Update () 
	{

		/*Modificar Volumen del Player*/
		if(Music_Player.Instance.update_fx_volume)
		{
			Music_Player.Instance.update_fx_volume = false;
			// Fx_Volume is taken as 1 to 11 here: 1 gives volume 0 and 11 gives 1.0, since (11 -
			// 1) / 10 = 1.
			float Temp_Vol = Music_Player.Instance.Fx_Volume - 1;
			Temp_Vol /= 10;
			AudioSource[] sonidos = FindObjectsOfType<AudioSource>();
			for(int i = 0; i < sonidos.Length; i++)
			{
				// The music player and the "lino (Final)" source keep their own volume.
				if(sonidos[i].gameObject.name != "Music_Audio_Player" && sonidos[i].gameObject.name != "lino (Final)")
				{
					sonidos[i].volume = Temp_Vol;		
				}
			}
		}

		if(!activa && UI_Manager.Instance.Main_Camera)
		{
			activa = UI_Manager.Instance.Main_Camera.GetComponent<Camera>();

		}
		//Controll idle animation
		if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash !=Animator.StringToHash("lino reposo_01")) 
			animator.SetInteger ("Selected_Idle", 0);
		//Mirar en direccion de caminado
		if (smoot_view) {
			// A two-or-more corner path looks toward corners[corner_pos]; corner 0 is the start
			// point. A path still being computed has no corners, and the view waits for it.
			if(agent.path.corners.Length>1) 
			{
				if(corner_pos<agent.path.corners.Length-1)
				{
					currentCorner = agent.path.corners[corner_pos];
					lengthSoFar += Vector3.Distance (previousCorner, currentCorner);

					// Distance 0 means the current corner sits on the previous one, so it moves on
					// to the next corner.
					if (lengthSoFar == 0)
					{
						corner_pos++;
						currentCorner = previousCorner;
						previousCorner = agent.path.corners[corner_pos];
						lengthSoFar = 0;
					}

				}

				Quaternion path_look_at = Quaternion.LookRotation (agent.path.corners [corner_pos] - transform.position);
				transform.rotation = Quaternion.Slerp (transform.rotation, path_look_at, Time.deltaTime * smooth_rotation_factor);
			}
			else if(agent.path.corners.Length>0)
			{
				Quaternion path_look_at = Quaternion.LookRotation (agent.path.corners [0] - transform.position);
				transform.rotation = Quaternion.Slerp (transform.rotation, path_look_at, Time.deltaTime * smooth_rotation_factor);
			}
		}
		
	
		// The first click only raycasts and records the time; movement starts on the second click
		// or on the timeout check below.
		if(Manager.SceneManager.current_level!= "Menus" && 
			Manager.SceneManager.current_level!= "Present" 
			&& Input.GetMouseButtonDown(0) && PlayerPrefs.GetInt("Interaccion") == 0 && 
			!on_block && !InvScript.intance.dragedIcon)
		{
				//Procesar doble clic
				if(!firs_click)
				{
					first_click_time = Time.time;
					firs_click = true;
					
					if(Physics.Raycast(activa.ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity))
					{

						// Clicks on interactive Objects or StateBlock colliders do not move the
						// player; only ground with a valid NavMesh path sets raycast_hit.
						if(!hit.collider.gameObject.GetComponent<Objects>() && !hit.collider.gameObject.GetComponent<StateBlock>())
						{
							NavMeshPath path = new NavMeshPath();
							agent.CalculatePath(hit.point,path);
						
							if(path.status != NavMeshPathStatus.PathInvalid)
								raycast_hit = true;
							else
								raycast_hit = false;
								
						}
						else if(hit.collider.gameObject.GetComponent<StateBlock>())
						{
							//Hay un bloker no necesitamos una espera de 2 clic que me muevan de una perspectiva a otra.
							this.firs_click = false;
						}
		
					}
				
					
				}
			
				else if(Time.time - first_click_time > dclic_sensitivity)
					{
						firs_click = false;
						if(raycast_hit)
							Walk();
					}
					else
					{
						firs_click = false;
						if(raycast_hit)
							Troot();
					}
			
			}
		
			//ExtraProceso junto a disminuir el porcentaje de dclik
			if(firs_click && Time.time - first_click_time > dclic_sensitivity)
			{
				firs_click = false;
				if(raycast_hit)
					Walk();
			}
		
			// !stopped keeps the arrival check running while the agent is still computing a path
			// and hasPath is false.
			if (agent.hasPath || !stopped)
			{
				stopped = false;
				
				//Verify if player is in target destination
				if (agent.remainingDistance <= agent.stoppingDistance) 
				{
					StopAgentMovement ();
				}
			}
	}
	
	private void Walk()
	{
		//Cambiar Animacion
		animator.ResetTrigger("Idle");
		animator.ResetTrigger("Run");
		animator.ResetTrigger("Troot");
		animator.SetTrigger("Walk");
		//Actualizar velocidad del pj
		agent.speed = walk_speed;
		//Actualizar destino
		agent.destination = hit.point;
		//Smooth rotation
		smoot_view=true;
		//Player on Move
		on_move=true;
		//Reset state of raycast procesed
		raycast_hit = false;
		
		//Populate paths corners
		// The path may not be computed yet, so its start corner is taken from the player's own
		// position.
		previousCorner = transform.position;
		// corner_pos starts at 1 so that rotation aims at the first corner past the start point.
		lengthSoFar = 0;
		corner_pos = 1;

		//Step Audio
		CancelInvoke ("PlayAudio");
		this.audio_source.clip = step_audio_clip;
		// Step interval is clip length plus the gap, so steps never overlap; a 0.4 s clip with a
		// 0.5 gap repeats every 0.9 s.
		InvokeRepeating ("PlayAudio", 0f, step_audio_clip.length + walk_audio_repeat_time);
		//Stop Idles
		CancelInvoke ("Idles");
		
	}
	
	/// <summary>
	/// Run is never called in the shown code.
	/// </summary>
	private void Run()
	{
		//Cambiar Animacion
		animator.ResetTrigger("Walk");
		animator.ResetTrigger("Idle");
		animator.ResetTrigger("Troot");
		animator.SetTrigger("Run");
		//Actualizar velocidad del pj
		agent.speed = run_speed;
		//Actualizar destino
		agent.destination = hit.point;
		//Smooth rotation
		smoot_view=true;
		//Player on Move
		on_move=true;
		//Reset state of raycast procesed
		raycast_hit = false;
		
		//Populate paths corners
		previousCorner = transform.position;
		lengthSoFar = 0;
		corner_pos = 1;
		
		//Stop Idles
		CancelInvoke ("Idles");
		
	}
	
	private void Troot()
	{
		//Cambiar Animacion
		animator.ResetTrigger("Walk");
		animator.ResetTrigger("Run");
		animator.ResetTrigger("Idle");
		animator.SetTrigger("Troot");
		//Actualizar velocidad del pj 
		agent.speed = troot_speed;
		//Actualizar destino
		agent.destination = hit.point;
		//Smooth rotation
		smoot_view=true;
		//Player on Move
		on_move=true;
		//Reset state of raycast procesed
		raycast_hit = false;
		
		//Populate paths corners
		previousCorner = transform.position;
		lengthSoFar = 0;
		corner_pos = 1;

		//Step Audio
		CancelInvoke ("PlayAudio");
		this.audio_source.clip = step_audio_clip;
		InvokeRepeating ("PlayAudio", 0f, troot_audio_repeat_time);

		//Stop Idles
		CancelInvoke ("Idles");
		
	}
	
	private void Idles()
	{
		// Reseeds from whole seconds, so calls within the same second pick the same idle.
		UnityEngine.Random.seed = (int)Time.time;
		
		
		// Range(1,101) gives 1 to 100; above 50 picks idle 1, otherwise idle 2, an even split.
		int num = UnityEngine.Random.Range(1,101);
		
		if(num > 50)	
			animator.SetInteger ("Selected_Idle", 1);
		else
			animator.SetInteger ("Selected_Idle", 2);
		
	}
	
	public void StopAgentMovement()
	{
		agent.speed = 0;
		smoot_view=false;
		on_move=false;
		stopped=true;
		
		//Reset corners route
		previousCorner = Vector3.zero;
		lengthSoFar = 0;
		corner_pos = 0;
		
		//Return to idle animation
		animator.ResetTrigger("Walk");
		animator.ResetTrigger("Run");
		animator.ResetTrigger("Troot");
		animator.SetTrigger("Idle");
		animator.SetInteger ("Selected_Idle", 0);
		
		//Restarts invokes repeating
		InvokeRepeating("Idles",idles_time,idles_time);
		
		if(agent) {
			agent.Stop();
			agent.ResetPath();
		}
		
		//Stop Audio
		CancelInvoke ("PlayAudio");
		this.audio_source.Stop ();
	}
	
	public void MoveTo(Vector3 destination)
	{
		// Both branches trot at troot_speed; they differ only in step timing: outside uses
		// troot_audio_repeat_time, otherwise clip length plus walk gap.
		if (outside)
		{
			//Cambiar Animacion
			animator.ResetTrigger("Walk");
			animator.ResetTrigger("Run");
			animator.ResetTrigger("Idle");
			animator.SetTrigger("Troot");

			//Actualizar velocidad del pj 
			agent.speed = troot_speed;

			//Actualizar destino
			agent.destination = destination;

			//Smooth rotation
			smoot_view=true;
			//Player on Move
			on_move=true;
			//Reset state of raycast procesed
			raycast_hit = false;
			
			//Populate paths corners
			previousCorner = transform.position;
			lengthSoFar = 0;
			corner_pos = 1;
			
			//Step Audio
			CancelInvoke ("PlayAudio");
			this.audio_source.clip = step_audio_clip;
			InvokeRepeating ("PlayAudio", 0f, troot_audio_repeat_time);
			//Stop Idles
			CancelInvoke ("Idles");
		}
		else
		{
			//Cambiar Animacion
			animator.ResetTrigger("Idle");
			animator.ResetTrigger("Run");
			animator.ResetTrigger("Walk");
			animator.SetTrigger("Troot");
			
			//Actualizar velocidad del pj 
			agent.speed = troot_speed;
			
			//Actualizar destino
			agent.destination = destination;
			
			//Smooth rotation
			smoot_view=true;
			//Player on Move
			on_move=true;
			//Reset state of raycast procesed
			raycast_hit = false;
			
			//Populate paths corners
			previousCorner = transform.position;
			lengthSoFar = 0;
			corner_pos = 1;
			
			//Step Audio
			CancelInvoke ("PlayAudio");
			this.audio_source.clip = step_audio_clip;
			InvokeRepeating ("PlayAudio", 0f, step_audio_clip.length + walk_audio_repeat_time);
			//Stop Idles
			CancelInvoke ("Idles");
		}
	}

	/// <summary>
	/// Returns true once a Slerp step no longer changes the rotation's string form, meaning it has
	/// settled to within printed precision. Call it each frame until then.
	/// </summary>
	public bool SmoothLookAt(Vector3 look_pos)
	{
		Quaternion target = Quaternion.LookRotation(
				(look_pos-transform.position));

		Quaternion temp = transform.rotation;
		transform.rotation = Quaternion.Slerp (transform.rotation, target, Time.deltaTime*15.0f);

		if(temp.ToString() == transform.rotation.ToString())
			return true;

		return false;
	}
	public void PlayAudio()
	{
		float Temp_Vol = Music_Player.Instance.Fx_Volume - 1;
		Temp_Vol /= 10;
		audio_source.volume = Temp_Vol;
		// The 0.2 s delay offsets each step from the start of the invoke.
		audio_source.PlayDelayed (0.2f);
	}
}
