/*
 * Runs the final jump of an attack. It slows physics to 0.15 and sets the player's jump force
 * toward the next platform's first child over 0.7 of the full move. When given an enemy, it also
 * tosses that enemy along its own jump arc. A null enemy, as in the chains built by the combat
 * states, moves only the player.
 */
using UnityEngine;

public class Finnish : NormalJump
{
    GameObject enemy;

    float enemyheight;
    float horizontalPosition;
    float horizontalOffset;

    float enemyJump;
    float enemyJumpforce;

    public Finnish(GameObject enemy) : base(null) {
        this.enemy = enemy;
    }

    public override void ExecuteEntry()
    {
        base.ExecuteEntry();
        MainControl.Instance.player.anim.SetBool("Fight", false);
        MainControl.Instance.player.anim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        if (enemy != null)
        {
            this.enemyJump = 0;
            this.horizontalPosition = 0;
            this.horizontalOffset = enemy.transform.localPosition.x;
            this.enemyheight = enemy.transform.localPosition.y;
            // The enemy's arc is sized for 0.6 of the move from its world height, while its motion
            // is applied in local space from the stored offset and height.
            this.enemyJumpforce = MainControl.Instance.physics.GetJumpForce(enemy.transform.position.y, MainControl.Instance.totalMoveTime*MainControl.Instance.totalMoveAmount*0.6f);

            enemy.gameObject.GetComponent<Animator>().SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        }

        MainControl.Instance.physics.timeScale = 0.15f;
        MoveAmount = MainControl.Instance.totalMoveAmount * 0.7f;
        float DeltaHeight = MainControl.Instance.nextPlatform.transform.GetChild(0).transform.position.y - MainControl.Instance.player.gameObject.transform.position.y;
        float force = MainControl.Instance.physics.GetJumpForce(DeltaHeight, MainControl.Instance.totalMoveTime * MainControl.Instance.totalMoveAmount*0.7f);
        MainControl.Instance.player.jumpAmount = force;
    }

    public override void ExecuteMain()
    {
        if (enemy != null)
        {
            // Example: totalMoveAmount 10 with MoveAmount 7 gives 6 - 7 = -1, placing the enemy at
            // offset + 1 on x. MoveAmount is read before base.ExecuteMain runs this frame.
            horizontalPosition = MainControl.Instance.totalMoveAmount*0.6f - MoveAmount;
            enemyJump = MainControl.Instance.physics.ApplyPhysics(LocalTime, enemyJumpforce);

            enemy.transform.localPosition = new Vector3(0, enemyheight, 0) + new Vector3(0, enemyJump, 0) + new Vector3(-horizontalPosition+horizontalOffset, 0, 0);
        }
        base.ExecuteMain();
    }

    public override void ExecuteExit()
    {
        MainControl.Instance.player.BladeTrailsActive(false);
    }
}
