using UnityEngine;

public class RotateScript : MonoBehaviour {

	public float r = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// r is degrees per second about z. Scaling by deltaTime keeps the spin independent of
		// frame rate.
		transform.Rotate(new Vector3(0,0,r)*Time.deltaTime);
	}
}
