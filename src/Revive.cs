/*
 * Holds the game for a set time while the player is revived, then restores play. Entry resets the
 * time scale, shows both summons at the player's x and at the next platform's first-child height,
 * and plays a sound. Each fixed step counts down, and at zero the state pops itself. Exit clears
 * any enemy on the next platform, drains the power buttons, resets animator flags and life, places
 * the player on the platform and pushes a Standing state.
 */
using UnityEngine;

public class Revive : State {
	private float timeReviving;

	public Revive(float time){
		this.timeReviving = time;
	}

	public override void ExecuteEntry(){
		MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		MainControl.Instance.player.SummonActive (true);
		MainControl.Instance.player.summon1.transform.position = new Vector2 (MainControl.Instance.player.transform.position.x, MainControl.Instance.nextPlatform.transform.GetChild(0).transform.position.y);
		MainControl.Instance.player.summon2.transform.position = new Vector2 (MainControl.Instance.player.transform.position.x, MainControl.Instance.nextPlatform.transform.GetChild(0).transform.position.y);
		MainControl.Instance.player.PlaySoundRevive ();
	}

	public override void ExecuteMain (){
		timeReviving -= Time.fixedDeltaTime;
		if (timeReviving <= 0.0f) {
			MainControl.Instance.Machine.RemoveLastState ();
		}
	}

	public override void ExecuteNotFixedMain(){
	}

	public override void ExecuteExit(){

		GameObject o = null;
		// GetComponentInChildren gives null when no Rigidbody2D exists, so reading .gameObject
		// throws. The catch turns that case into no enemy.
		try{
		 	o = MainControl.Instance.nextPlatform.GetComponentInChildren<Rigidbody2D> ().gameObject;
		}catch{
			o = null;
		}

		if (o != null) {
			SetEnemyInactive (o);
		}

		MainControl.Instance.player.SummonActive (false);
		MainControl.Instance.LifeButton.removePoints (1000.0f);
		MainControl.Instance.SlowButton.removePoints (1000.0f);
		MainControl.Instance.MainTimer.SetNormalColor ();
		MainControl.Instance.isGameSlowed = false;
		MainControl.Instance.PowerButton.removePoints (1000.0f);

		MainControl.Instance.player.anim.SetBool ("OnAir", false);
		MainControl.Instance.player.anim.SetBool ("Dead", false);
		MainControl.Instance.player.jumpAmount = 0.0f;
		MainControl.Instance.player.RestoreLife ();
		MainControl.Instance.player.transform.position = new Vector2 (MainControl.Instance.player.transform.position.x, MainControl.Instance.nextPlatform.transform.GetChild(0).transform.position.y);
		// The bypass skips Standing's entry only when Revive was the sole state. Inside
		// RemoveLastState with a state below, that method reads states[c] after this push and
		// calls Standing's entry anyway.
		MainControl.Instance.Machine.AddStateBypassEntry (new Standing());
	}

	public void SetEnemyInactive(GameObject o){
		o.SetActive (false);
		o.transform.SetParent (null);
		o.transform.position = new Vector3 (6.0f, 6.0f, 0.0f);
		MainControl.Instance.enemyPool.Add (o);
		MainControl.Instance.activeEnemies.Remove (o);
	}
}
