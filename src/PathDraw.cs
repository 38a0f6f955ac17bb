/*
 * Draws the predicted jump arc. Whenever the player's jumpAmount changes, SetPath samples the
 * PhysicsScript trajectory into the line renderer and places four check markers further along the
 * same curve.
 */
using UnityEngine;

public class PathDraw : MonoBehaviour 
{
	public PlayerControl player;
    public PhysicsScript physics;
    public MainControl control;
    private LineRenderer path;
    private float currentJumpForce;
    public Transform check;
    public Transform check2;
    public Transform check3;
    public Transform check4;
	// Use this for initialization
	void Start () 
	{
		currentJumpForce = player.jumpAmount;
		path = GetComponent<LineRenderer>();
        SetPath();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(currentJumpForce != player.jumpAmount)
		{
			currentJumpForce = player.jumpAmount;
			SetPath();
			path.enabled = true;
		}
	}

	private void SetPath()
	{
		// The LineRenderer must already hold at least 24 positions, since SetPosition writes
		// indices 0 to 23.
		int pathVertexAmount = 24;
		float xVal = 0f;
		float yVal = 0f;
		for(int i = 0; i < pathVertexAmount; i++)
		{
			xVal = i * control.totalMoveAmount/pathVertexAmount;
            // ApplyPhysics multiplies by timeScale again, so the effective time is xVal times
            // totalMoveTime. With 2.3 and 0.1, vertex 23 sits at x ≈ 2.204 with t ≈ 0.22.
            yVal = xVal * (control.totalMoveTime / physics.timeScale);
            path.SetPosition(i, new Vector3(xVal, physics.ApplyPhysics(yVal, player.jumpAmount), 0));
		}
		// The markers sit at steps 20, 22, 24 and 26, so the last two lie past the end of the
		// drawn line.
		xVal = 20 * control.totalMoveAmount/pathVertexAmount;
        yVal = xVal * (control.totalMoveTime / physics.timeScale);
        check.localPosition = new Vector3(xVal, physics.ApplyPhysics(yVal, player.jumpAmount), 0);
        xVal = 22 * control.totalMoveAmount/pathVertexAmount;
        yVal = xVal * (control.totalMoveTime / physics.timeScale);
        check2.localPosition = new Vector3(xVal, physics.ApplyPhysics(yVal, player.jumpAmount), 0);
        xVal = 24 * control.totalMoveAmount/pathVertexAmount;
        yVal = xVal * (control.totalMoveTime / physics.timeScale);
        check3.localPosition = new Vector3(xVal, physics.ApplyPhysics(yVal, player.jumpAmount), 0);
        xVal = 26 * control.totalMoveAmount/pathVertexAmount;
        yVal = xVal * (control.totalMoveTime / physics.timeScale);
        check4.localPosition = new Vector3(xVal, physics.ApplyPhysics(yVal, player.jumpAmount), 0);
	}
}
