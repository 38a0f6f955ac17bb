/*
 * Draws a line from the tail object to the parent's position, in Start and on each UpdatePosition,
 * and exposes the slash's own position and the tail's position in 2D.
 */
using UnityEngine;

public class SlashScript : MonoBehaviour 
{

	public GameObject tail;
	LineRenderer line;
	// Use this for initialization
	void Start () 
	{
		line = this.GetComponent<LineRenderer>();
		line.SetPosition(0,tail.transform.position);
		line.SetPosition(1,transform.parent.transform.position);
	}

	public Vector2 StartPosition()
	{
		return transform.position;
	}

	public Vector2 EndPosition()
	{
		return tail.transform.position;
	}

	public void UpdatePosition()
	{
		line.SetPosition(0,tail.transform.position);
		line.SetPosition(1,transform.parent.transform.position);
	}
}
