/*
 * Scene-persistent singleton that plays background music clips and stores the music, effects and
 * dialog volume settings read by other scripts. Awake keeps one instance across scene loads. Music
 * volume is applied by Play and by Update when update_music_volume is raised.
 */
using UnityEngine;
using System.Collections.Generic;

public class Music_Player : MonoBehaviour
{
    public static Music_Player Instance;

    private AudioSource audio_source;
    private int current_clip_pos;
    public List<AudioClip> audio_clips;

    public bool update_dialog_volume;
    public bool update_music_volume;
    public bool update_fx_volume;

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroy takes effect later in the frame, so a duplicate still runs the rest of
            // Awake.
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(Instance);
         
        audio_source = this.GetComponent<AudioSource>();
    }


    void Update()
    {
        if (update_music_volume == true)
        {
            update_music_volume = false;

            // Uses the same mapping as the effects volume: a setting of 11 gives 1.0 and a setting
            // of 1 gives silence.
            float volume_divided = music_volume - 1;
            volume_divided = volume_divided / 10;
            audio_source.volume = volume_divided;
        }
    }//end Update()

    public void Play(int pos)
    {
        audio_source.Stop();
        float volume_divided = music_volume - 1;
        volume_divided = volume_divided / 10;
        audio_source.volume = volume_divided;
        audio_source.clip = audio_clips[pos];
        audio_source.PlayDelayed(0.1f);
    }

    public void Stop()
    {
        audio_source.Stop();
    }

    /// <summary>
    /// Only stores the value; Play does not change it.
    /// </summary>
    public int Current_Clip_Pos
    {
        get { return current_clip_pos; }
        set { current_clip_pos = value; }
    }

    private float music_volume;
    public float Music_Volume
    {
        get { return music_volume; }
        set { music_volume = value; }
    }

    private float fx_volume;
    public float Fx_Volume
    {
        get { return fx_volume; }
        set { fx_volume = value; }
    }

    private float dialog_volume;
    public float Dialog_Volume
    {
        get { return dialog_volume; }
        set { dialog_volume = value; }
    }

}//end class
