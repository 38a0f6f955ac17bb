using UnityEngine;

public class TutorialMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Deactivates its own object on Start, so it stays hidden until something activates it.
		gameObject.SetActive (false);
	}
}
