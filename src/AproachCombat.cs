/*
 * Flies the player and the enemy up to a shared combat height and holds the enemy beside the
 * player in slowed time. Entry sets up jump forces, the strike counter and the animator flags.
 * Main places the enemy each frame from the inherited MoveAmount and LocalTime, and Exit undoes
 * the slow time and the fight animation.
 */
using UnityEngine;

public class AproachCombat : NormalJump 
{
	Animator enemyAnim;
	GameObject enemy;

	float jumpheight = 0;
	float horizontalPosition = 0;
	float enemyJump = 0;

	float combatHeight = 1.4f;

	public AproachCombat (GameObject enemy, State nextState):base(nextState)
	{
		this.enemy = enemy;
		enemyAnim = enemy.GetComponent<Animator>();
	}

	public override void ExecuteEntry ()
	{
		base.ExecuteEntry ();

		// Each body gets its own force for the rise it still needs. For example, a player at y 0.2
		// needs 1.2 to reach 1.4.
		float totalJump = combatHeight - MainControl.Instance.player.transform.position.y;
		MainControl.Instance.player.jumpAmount = MainControl.Instance.physics.GetJumpForce(totalJump,MainControl.Instance.totalMoveTime*MainControl.Instance.totalMoveAmount*0.3f);
		totalJump = combatHeight - enemy.transform.position.y;
		enemyJump = MainControl.Instance.physics.GetJumpForce(totalJump,MainControl.Instance.totalMoveTime*MainControl.Instance.totalMoveAmount*0.3f);

		MainControl.Instance.StrikeCount = -1;
		MainControl.Instance.player.anim.SetInteger("ExecuteBo",MainControl.Instance.StrikeCount);
		enemyAnim.SetInteger("ExecuteBo",MainControl.Instance.StrikeCount);

		horizontalPosition = 0;
		jumpheight = 0;
		MainControl.Instance.physics.timeScale = 0.15f;

		MoveAmount = MainControl.Instance.totalMoveAmount*0.3f;
		
		MainControl.Instance.player.anim.SetBool("Fight",true);
		enemyAnim.SetBool("Fight",true);
		MainControl.Instance.PauseBT.SetActive(false);
	}
	
	public override void ExecuteMain ()
	{
		// With totalMoveAmount 10 and MoveAmount still at its entry value of 3, this gives 4 - 3 =
		// 1, so the enemy sits at local x -1. The value is read before base.ExecuteMain runs this
		// frame.
		horizontalPosition = MainControl.Instance.totalMoveAmount*0.4f - MoveAmount;

		jumpheight = MainControl.Instance.physics.ApplyPhysics(LocalTime,enemyJump);
		enemy.transform.localPosition = new Vector3(0,jumpheight,0) + new Vector3 ( - horizontalPosition,0,0);
		base.ExecuteMain ();
	}
	
	public override void ExecuteExit ()
	{
		MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		MainControl.Instance.player.anim.SetBool("Fight",false);
		enemyAnim.SetBool("Fight",false);
	}
}
