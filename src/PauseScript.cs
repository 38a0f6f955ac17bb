/*
 * Drives the pause panel. Start shows the muted icons from saved settings, and the toggles flip
 * sound or music and save at once. Continue undoes OpenPause.Pause: it removes the top state,
 * re-enables input and swaps the panel back for the pause button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour 
{
	public Image noMusic;
	public Image noSound;
    // Use this for initialization
    void Start()
    {
		noMusic.enabled = false;
		noSound.enabled = false;
        if(!MainControl.Instance.saveControl.GetMusic())
		{
			noMusic.enabled = true;
		}

		if(!MainControl.Instance.saveControl.GetSound())
		{
			noSound.enabled = true;
		}
    }

    public void LoadMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void ToggleSound()
    {
        // Sound follows MainControl's IsSoundOn flag, which MainControl's Start loaded from the
        // save.
        if(MainControl.Instance.IsSoundOn)
        {
            MainControl.Instance.IsSoundOn = false;
            MainControl.Instance.saveControl.SetSound(false);
			noSound.enabled = true;
			MainControl.Instance.saveControl.Save();
        }
        else
        {
            MainControl.Instance.IsSoundOn = true;
            MainControl.Instance.saveControl.SetSound(true);
			noSound.enabled = false;
			MainControl.Instance.saveControl.Save();
        }
    }

    public void ToggleMusic()
    {
        // Music instead follows whether the source is playing, so the saved flag and the icon are
        // set from that live state.
        if(MainControl.Instance.music.isPlaying)
        {
            MainControl.Instance.music.Stop();
            MainControl.Instance.saveControl.SetMusic(false);
			noMusic.enabled = true;
			MainControl.Instance.saveControl.Save();
        }
        else
        {
            MainControl.Instance.music.Play();
            MainControl.Instance.saveControl.SetMusic(true);
			noMusic.enabled = false;
			MainControl.Instance.saveControl.Save();
        }
    }

    public void Continue()
    {
         // Expects the Paused state pushed by OpenPause to be the last one on the machine.
         MainControl.Instance.Machine.RemoveLastStateBypassEntry();
         MainControl.Instance.EnableInput();
         MainControl.Instance.PauseObject.SetActive(false);
         MainControl.Instance.PauseBT.SetActive(true);
    }
}
