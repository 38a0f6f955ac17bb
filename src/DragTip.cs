using UnityEngine;

public class DragTip : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        ProcessInput();
	}

    void ProcessInput()
    {
        if(!MainControl.Instance.InputActive) return;

        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Destroy(gameObject, 1);
            }
        }
    }
}
