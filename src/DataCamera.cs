/*
 * Keeps a single main camera that copies the pose and field of view of a named viewpoint camera,
 * and remembers which viewpoint is active and which block began a scene load. Iniciar, and Start
 * for a value set before play, switch it to a viewpoint found by name, give that object to the UI
 * manager and restart music only when the viewpoint's clip differs from the current one.
 * CambioLevel asks the remembered block to reload its level, and StateBlock reads and writes both
 * strings.
 */
using UnityEngine;

public class DataCamera : MonoBehaviour {

  /// <summary>
  /// Name of the viewpoint GameObject being mirrored; StateBlock compares it with the names of its
  /// two points.
  /// </summary>
  public string activePoint = string.Empty;
  /// <summary>
  /// Parent name of the block that started a scene load; empty means none is pending.
  /// </summary>
  public string blockLevel = string.Empty;

  public static DataCamera Intance;

 /// <summary>
 /// Returns the named viewpoint's Camera, or null if no object has that name, in which case only
 /// activePoint has changed.
 /// </summary>
 public	Camera Iniciar(string pCameraActiva)
  {
    activePoint = pCameraActiva;
		GameObject cam = GameObject.Find (activePoint);
		if (cam) {
			cam.GetComponent<Camera>().enabled = true;
            cam.GetComponent<CameraEffects>().ActivateEffects();
			transform.GetComponent<Camera> ().fieldOfView = cam.GetComponent<Camera> ().fieldOfView;

            //audio managment
            if (Music_Player.Instance.Current_Clip_Pos != cam.GetComponent<Ambient_Player>().play_audio_clip)
            {
                // Music restarts only when the clip changes, so moving between viewpoints that
                // share a clip keeps it playing.
                Music_Player.Instance.Current_Clip_Pos = cam.GetComponent<Ambient_Player>().play_audio_clip;
                Music_Player.Instance.Play(cam.GetComponent<Ambient_Player>().play_audio_clip);
                cam.GetComponent<Ambient_Player>().Play();
            }
            UI_Manager.Instance.MainCamera = cam;
            transform.position = cam.transform.position;
			transform.rotation = cam.transform.rotation;
			return cam.GetComponent<Camera> ();
		} else {
			return null;
		}
    }

    public void CambioLevel()
    {
      // Exceptions from the lookup or the reload are caught and only printed, and blockLevel then
      // stays set.
      if (blockLevel != string.Empty)
      {
        try
        {
          GameObject block = GameObject.Find(blockLevel);
						block.GetComponent<StateBlock>().CargaLavel();
          blockLevel = string.Empty;
        }catch{
						MonoBehaviour.print ("mal");
        }
      }
    }

		// Use this for initialization
		void Start ()
		{
       // Applies a non-empty activePoint the same way Iniciar does, except that CameraEffects are
       // not activated.
       if(activePoint != string.Empty){
        GameObject camera = GameObject.Find (activePoint);
    		camera.GetComponent<Camera>().enabled  = true;
        transform.GetComponent<Camera>().fieldOfView = camera.GetComponent<Camera>().fieldOfView;
       //audio managment
       if (Music_Player.Instance.Current_Clip_Pos != camera.GetComponent<Ambient_Player>().play_audio_clip)
        {
              Music_Player.Instance.Current_Clip_Pos = camera.GetComponent<Ambient_Player>().play_audio_clip;
              Music_Player.Instance.Play(camera.GetComponent<Ambient_Player>().play_audio_clip);
              camera.GetComponent<Ambient_Player>().Play();
        }
        UI_Manager.Instance.MainCamera = camera;
		    transform.position = GameObject.Find(activePoint).transform.position;
		    transform.rotation = GameObject.Find(activePoint).transform.rotation;
      }
		}

		void Awake ()
		{
			// Keeps the first instance; each later copy destroys its whole GameObject.
			if (Intance == null) {
					Intance = this;
			} else if (Intance != this) {
					Destroy (gameObject);
			}
	}

		// Update is called once per frame
		void Update ()
		{
		}
}
