/*
 * Edits the drag speed setting. Inc and Dec step it by 0.005 within 0.001 to 10 and apply it live.
 * SaveAndClose stores it and returns to the main menu, and Close discards the edit by restoring
 * the saved value.
 */
using UnityEngine;

public class SetSensitivity : MonoBehaviour 
{
	float value;
	float inc = 0.005f;
	public UnityEngine.UI.Text text;

	// Use this for initialization
	void Start () 
	{
		MainControl.Instance.saveControl.Load();
        value = MainControl.Instance.saveControl.GetDragSpeed();
		text.text = value.ToString();
	}

	public void Inc()
	{
		value+=inc;
		value = Mathf.Clamp(value,0.001f,10.0f);
        MainControl.Instance.dragSpeed = value;
		// The value is shown with two decimals, unlike the unformatted value from Start.
		text.text = value.ToString("f");
	}

	public void Dec()
	{
		value-=inc;
		value = Mathf.Clamp(value,0.001f,10.0f);
        MainControl.Instance.dragSpeed = value;
		text.text = value.ToString("f");
	}

	public void SaveAndClose()
	{
        MainControl.Instance.saveControl.SetDragSpeed(value);
        MainControl.Instance.saveControl.Save();
		Application.LoadLevel("MainMenu");
	}

	public void Close()
	{
        MainControl.Instance.dragSpeed = MainControl.Instance.saveControl.GetDragSpeed();
		Application.LoadLevel("MainMenu");
	}
}
