/*
 * Plays menu sound effects from a clip list on this object's AudioSource at the Music_Player
 * effects volume. Like Ambient_Player, it answers the shared update_fx_volume flag by setting that
 * volume on every scene source except the two objects named in the check.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menus_FX : MonoBehaviour
{
    public List<AudioClip> audios;
    private AudioSource audio_source;

    void Start()
    {
        audio_source = this.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Music_Player.Instance.update_fx_volume == true)
        {
            Music_Player.Instance.update_fx_volume = false;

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
        }
    }

    public void Play(int pos)
    {
        if (audio_source)
        {
            float fx_volume_divided = Music_Player.Instance.Fx_Volume - 1;
            fx_volume_divided = fx_volume_divided / 10;
            audio_source.volume = fx_volume_divided;

            // Stopping first lets a new effect cut off the previous one. pos must be a valid index
            // into audios.
            audio_source.Stop();
            audio_source.clip = audios[pos];
            audio_source.Play();
        }
    }
}
