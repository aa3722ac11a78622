/*
 * Restores the dialog, music and effects sliders from PlayerPrefs at start and passes their values
 * to Music_Player. Each Update handler saves its slider, sets the volume, and raises the matching
 * update flag on Music_Player.
 */
using UnityEngine;
using UnityEngine.UI;

 
public class Sound : MonoBehaviour
{
    public Slider dialogos;
    public Slider musica;
    public Slider fx;
    // Use this for initialization
    void Start()
    {
       // A stored 0 equals a missing key, so it comes back as 11. Values are saved as int, so a
       // slider value of 7.6 is stored as 7.
       if(PlayerPrefs.GetInt("Dialog Volume") == 0)
        {
            dialogos.value = 11;
        }
        else
        {
            dialogos.value = PlayerPrefs.GetInt("Dialog Volume");
        }

        if (PlayerPrefs.GetInt("Music Volume") == 0)
        {
            musica.value = 11;
        }
        else
        {
            musica.value = PlayerPrefs.GetInt("Music Volume");
        }

        if (PlayerPrefs.GetInt("Fx Volume") == 0)
        {
            fx.value = 11;
        }
        else
        {
            fx.value = PlayerPrefs.GetInt("Fx Volume");
        }

        Music_Player.Instance.Dialog_Volume = dialogos.value;
        Music_Player.Instance.Music_Volume = musica.value;
        Music_Player.Instance.Fx_Volume = fx.value;
    }

    public void UpdateDialogVolume()
    {
        PlayerPrefs.SetInt("Dialog Volume", (int)dialogos.value);
        Music_Player.Instance.Dialog_Volume = dialogos.value;
        Music_Player.Instance.update_dialog_volume = true;
    }

    public void UpdateMusicVolume()
    {
        PlayerPrefs.SetInt("Music Volume", (int)musica.value);
        Music_Player.Instance.Music_Volume = musica.value;
        Music_Player.Instance.update_music_volume = true;
    }

    public void UpdateFxVolume()
    {
        PlayerPrefs.SetInt("Fx Volume", (int)fx.value);
        Music_Player.Instance.Fx_Volume = fx.value;
        Music_Player.Instance.update_fx_volume = true;
    }
}
