/*
 * Runs the same lift into a slowed fight as the melee approach, but places the enemy on the
 * opposite side. Entry computes separate jump forces so the player and the enemy both reach height
 * 1.4, and resets the strike counter to -1. Exit restores the default time scale and clears the
 * Fight flag on both animators.
 */
using UnityEngine;

public class AproachShurikenCombat : NormalJump 
{
	Animator enemyAnim;
	GameObject enemy;

	float jumpheight = 0;
	float horizontalPosition = 0;
	float enemyJump = 0;

	float combatHeight = 1.4f;

	public AproachShurikenCombat (GameObject enemy, State nextState):base(nextState)
	{
		this.enemy = enemy;
		enemyAnim = enemy.GetComponent<Animator>();
	}

	public override void ExecuteEntry ()
	{
		base.ExecuteEntry ();

		float totalJump = combatHeight - MainControl.Instance.player.transform.position.y;
		MainControl.Instance.player.jumpAmount = MainControl.Instance.physics.GetJumpForce(totalJump,MainControl.Instance.totalMoveTime*MainControl.Instance.totalMoveAmount*0.3f);
		totalJump = combatHeight - enemy.transform.position.y;
		enemyJump = MainControl.Instance.physics.GetJumpForce(totalJump,MainControl.Instance.totalMoveTime*MainControl.Instance.totalMoveAmount*0.3f);

		MainControl.Instance.StrikeCount = -1;

		horizontalPosition = 0;
		jumpheight = 0;
		// Time stays slowed to 0.15 for the whole state, and only ExecuteExit puts
		// DefaultTimeScale back.
		MainControl.Instance.physics.timeScale = 0.15f;

		MoveAmount = MainControl.Instance.totalMoveAmount*0.3f;
		
		MainControl.Instance.player.anim.SetBool("Fight",true);
		enemyAnim.SetBool("Fight",true);
		MainControl.Instance.player.anim.SetInteger("ExecuteBo",MainControl.Instance.StrikeCount);
		enemyAnim.SetInteger("ExecuteBo",MainControl.Instance.StrikeCount);
		MainControl.Instance.PauseBT.SetActive(false);
	}
	
	public override void ExecuteMain ()
	{
		horizontalPosition = MainControl.Instance.totalMoveAmount*0.4f - MoveAmount;

		jumpheight = MainControl.Instance.physics.ApplyPhysics(LocalTime,enemyJump);
		// The x offset is positive here, so with totalMoveAmount 10 and MoveAmount 3 the enemy
		// starts at local x +1 rather than -1.
		enemy.transform.localPosition = new Vector3(0,jumpheight,0) + new Vector3 (horizontalPosition,0,0);
		base.ExecuteMain ();
	}
	
	public override void ExecuteExit ()
	{
		MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		MainControl.Instance.player.anim.SetBool("Fight",false);
		enemyAnim.SetBool("Fight",false);
	}
}
