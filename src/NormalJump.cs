/*
 * A Moving subclass that also lifts the player along a jump arc. Entry records the start position
 * and resets local time. Each fixed step sets the player's height from the physics helper using
 * player.jumpAmount, then the base scroll runs.
 */
using UnityEngine;

public class NormalJump : Moving {

	public float LocalTime;
	private Vector3 startingPos;
	private Vector3 jumpCurve;

	public NormalJump(State nextState) : base(nextState){

	}

	public override void ExecuteEntry(){
		base.ExecuteEntry ();
		this.startingPos = new Vector3 (MainControl.Instance.player.transform.position.x, MainControl.Instance.player.transform.position.y,0.0f);
		LocalTime = 0.0f;
		this.jumpCurve = Vector3.zero;
		MoveAmount = MainControl.Instance.totalMoveAmount;
	}

	public override void ExecuteMain(){
		// While the slow power is active it drains by the fixed step. The timer turns to the
		// freeze color on the first slowed step and back to normal on the step when the power runs
		// out.
		if (MainControl.Instance.SlowButton != null && MainControl.Instance.SlowButton.Active) {
			if (!MainControl.Instance.isGameSlowed) {
				MainControl.Instance.MainTimer.SetFreezColor();
			}
			MainControl.Instance.SlowButton.removePoints(Time.fixedDeltaTime);
			MainControl.Instance.isGameSlowed = true;
			if (!MainControl.Instance.SlowButton.Active) {
				MainControl.Instance.MainTimer.SetNormalColor();
				MainControl.Instance.isGameSlowed = false;
			}
		}

		LocalTime += Time.deltaTime;
		jumpCurve.y = MainControl.Instance.physics.ApplyPhysics (LocalTime, MainControl.Instance.player.jumpAmount);
		
		// Only the y of jumpCurve ever changes, so x stays at the start. Moving the player before
		// base.ExecuteMain lets the base measure this step's vertical speed.
		MainControl.Instance.player.transform.position = startingPos + jumpCurve;
		base.ExecuteMain ();
	}

	public override void ExecuteExit(){
		
	}
}
