using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{
	private Canvas canvas;
	// Use this for initialization
	void Start () 
	{
		canvas = GetComponent<Canvas>();
		canvas.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Application.isLoadingLevel)
		{
			canvas.enabled = true;
		}
	}
}
