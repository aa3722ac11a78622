/*
 * Plays this object's AudioSource and the sources in aux_audio_source_list at the effects volume
 * from Music_Player, and can loop them with a random pause. When repeat is set, Play raises
 * start_repeating. The next Update turns that flag into one delayed Invoke of Play, which raises
 * it again, so the loop runs until Stop clears it. Update also re-applies a changed effects volume
 * to the scene's sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ambient_Player : MonoBehaviour
{
    public int play_audio_clip;
    public float delayed;
    public List<AudioSource> aux_audio_source_list = new List<AudioSource>();
    public bool repeat = true;
    public int rand_min;
    public int rand_max;

    private bool start_repeating;

    void Update()
    {
        // Whichever script reads this flag first clears it, so a single pass applies the new
        // volume to every matching source for that change.
        if (Music_Player.Instance.update_fx_volume == true)
        {
            Music_Player.Instance.update_fx_volume = false;

            // Maps the effects setting linearly to a volume: 11 gives 1.0, 6 gives 0.5 and 1 gives
            // 0.
            float fx_volume_divided = Music_Player.Instance.Fx_Volume - 1;
            fx_volume_divided = fx_volume_divided / 10;

            AudioSource[] audio_sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            for (int i = 0; i < audio_sources.Length; i++)
            {
                if (audio_sources[i].gameObject.name != "Music_Audio_Player" && audio_sources[i].gameObject.name != "lino (Final)")
                {
                    audio_sources[i].volume = fx_volume_divided;
                }
            }

            for (int i = 0; i < aux_audio_source_list.Count; i++)
            {
                aux_audio_source_list[i].volume = fx_volume_divided;
            }
        }

        if (start_repeating == true && gameObject.GetComponent<AudioSource>())
        {
            Random.seed = (int)Time.time;
            // Integer Random.Range excludes rand_max, so a 4 s clip with delayed 1 and a range of
            // 2 to 5 gives a delay of 7, 8 or 9 seconds.
            float rand_delay = gameObject.GetComponent<AudioSource>().clip.length + delayed + Random.Range(rand_min, rand_max);
            Debug.Log("Repeat at: " + rand_delay);
            this.Invoke("Play", rand_delay);
            start_repeating = false;
        }
    }

    public void Play()
    {
        if (gameObject.GetComponent<AudioSource>())
        {
            float fx_volume_divided = Music_Player.Instance.Fx_Volume - 1;
            fx_volume_divided = fx_volume_divided / 10;
            gameObject.GetComponent<AudioSource>().volume = fx_volume_divided;

            gameObject.GetComponent<AudioSource>().PlayDelayed(delayed);
        }

        for (int i = 0; i < aux_audio_source_list.Count; i++)
        {
            float fx_volume_divided = Music_Player.Instance.Fx_Volume - 1;
            fx_volume_divided = fx_volume_divided / 10;
            if (aux_audio_source_list[i])
            {
                aux_audio_source_list[i].volume = fx_volume_divided;
                aux_audio_source_list[i].PlayDelayed(delayed);
            }
        }

        if (this.repeat == true)
        {
            start_repeating = true;
        }
    }

    public void Stop()
    {
        if (gameObject.GetComponent<AudioSource>())
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }

        for (int i = 0; i < aux_audio_source_list.Count; i++)
        {
            if (aux_audio_source_list[i])
            {
                aux_audio_source_list[i].Stop();
            }
        }

        // Clearing the flag stops Update from scheduling again, and CancelInvoke drops a call that
        // is already pending.
        start_repeating = false;
        CancelInvoke("Play");
    }
}//end class
