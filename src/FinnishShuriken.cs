/*
 * A jump state that carries the player to the next platform while also flinging one given enemy
 * along its own arc. On entry it sets animator values, drops the shared physics time scale to .15
 * and works out two jump forces: one for the enemy, and one for the player to reach the next
 * platform's first child. Each fixed step places the enemy relative to the local position it had
 * at entry. The base jump then lifts the player and scrolls the scene.
 */
using UnityEngine;

public class FinnishShuriken : NormalJump {
	private GameObject enemy;

	private float enemyheight;

	private float horizontalPosition;
	private float horizontalOffset;

	private float enemyJump;
	private float enemyJumpforce;

	public FinnishShuriken(GameObject enemy) : base(null){
		this.enemy = enemy;
	}

	public override void ExecuteEntry(){
		base.ExecuteEntry ();
		MainControl.Instance.player.anim.SetBool("Fight", false);
		MainControl.Instance.player.anim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);

		if (enemy != null) {
			enemyJump = 0;
			horizontalPosition = 0.0f;
			horizontalOffset = enemy.transform.localPosition.x;
			enemyheight = enemy.transform.localPosition.y;

			// The enemy's arc height is 1.5 times its world y, and its flight time is .6 of the
			// move, so it is timed against a shorter span than the player's .7.
			this.enemyJumpforce = MainControl.Instance.physics.GetJumpForce(enemy.transform.position.y * 1.5f, MainControl.Instance.totalMoveTime * MainControl.Instance.totalMoveAmount*.6f);
			enemy.gameObject.GetComponent<Animator>().SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
		}

		MainControl.Instance.physics.timeScale = .15f;
		// This is set after the base entry, which resets MoveAmount to the full totalMoveAmount,
		// so this jump scrolls only .7 of a normal one.
		MoveAmount = MainControl.Instance.totalMoveAmount*.7f;


		float distancetoHeight = MainControl.Instance.nextPlatform.transform.GetChild(0).transform.position.y-MainControl.Instance.player.gameObject.transform.position.y;
		float jumpForce = MainControl.Instance.physics.GetJumpForce(distancetoHeight,MainControl.Instance.totalMoveTime * MainControl.Instance.totalMoveAmount*.7f);

		MainControl.Instance.player.jumpAmount = jumpForce;
	}

	public override void ExecuteMain(){
		if (enemy != null) {
			// With totalMoveAmount 10, MoveAmount starts at 7, so this begins at -1 and rises to 6
			// as MoveAmount falls to 0. The enemy's x therefore drifts from offset+1 to offset-6.
			horizontalPosition = MainControl.Instance.totalMoveAmount*.6f - MoveAmount;
			enemyJump = MainControl.Instance.physics.ApplyPhysics (LocalTime, enemyJumpforce);
			

			// The enemy's z is forced to 0, and its x and y come only from the values stored at
			// entry plus this step's offsets.
			enemy.transform.localPosition = new Vector3 (0.0f,enemyheight,0.0f) +new Vector3 (0.0f,enemyJump,0.0f)+new Vector3 (-horizontalPosition+horizontalOffset,0.0f,0.0f);
		}

		base.ExecuteMain ();
	}

	public override void ExecuteExit(){
		MainControl.Instance.player.BladeTrailsActive (false);
	}
}
