/*
 * Pause pushes a Paused state, blocks input and swaps the pause button for the pause panel;
 * PauseScript.Continue undoes each step.
 */
using UnityEngine;

public class OpenPause : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
    public void Pause()
    {
        MainControl.Instance.Machine.AddState(new Paused());
        MainControl.Instance.DisableInput();
        MainControl.Instance.PauseObject.SetActive(true);
        MainControl.Instance.PauseBT.SetActive(false);
            
    }
}
