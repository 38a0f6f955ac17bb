using UnityEngine;

public class ClonePrefabAt : MonoBehaviour {

	public GameObject CreateAt;

	public GameObject prefab;

	public void Create()
	{
		GameObject NewObj = (GameObject)Instantiate (prefab); // creating game object
		// Setting parent keeps the world position, so the clone is not placed relative to
		// CreateAt.
		NewObj.transform.parent = CreateAt.transform; 		 // child of the creation place object
	}
}
