/*
 * Runs the opening dash of the chains built after the shuriken fight. It adds score and always
 * moves twice totalMoveAmount in half totalMoveTime. It sets the enemy's x from its starting world
 * x according to the current MoveAmount. Like FinnishA, it kills the enemy on exit only if the
 * next state is exactly a Finnish.
 */
using UnityEngine;

public class FinnishAproach : Moving
{
    GameObject enemy;
    State next;

    float horizontalPosition;
    float horizontalOffset;

    public FinnishAproach(GameObject enemy, State nextState)
        : base(nextState)
    {
        this.enemy = enemy;
        this.next = nextState;
       
    }

    public override void ExecuteEntry()
    {
        base.ExecuteEntry();
        MainControl.Instance.IncrementScore();

        MoveAmount = MainControl.Instance.totalMoveAmount * 2;
        MoveTime = MainControl.Instance.totalMoveTime * 0.5f;

        MainControl.Instance.player.anim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        if (enemy != null)
        {
            this.horizontalPosition = 0;
            this.horizontalOffset = enemy.transform.position.x;
            enemy.gameObject.GetComponent<Animator>().SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        }
    }

    public override void ExecuteMain()
    {
        if (enemy != null)
        {
            float correction = 0.5f;
            if(MainControl.Instance.PowerButton.Active)
            {
                correction = 0.25f;
            }
            // Example: totalMoveAmount 10 and MoveAmount 20 give (10 - 10) × 0.8 = 0 without
            // power. With power it is (10 - 5) × 0.8 = 4, shifting the enemy 4 units left.
            horizontalPosition = (MainControl.Instance.totalMoveAmount - (MoveAmount * correction)) * 0.8f;
            enemy.transform.position = new Vector3(-horizontalPosition + horizontalOffset, enemy.transform.localPosition.y, 0);
        }

        base.ExecuteMain();
    }

    public override void ExecuteExit()
    {
        if (this.next.GetType() == typeof(Finnish))
        {
            EnemyDieScript ds = enemy.GetComponent<EnemyDieScript>();
            if (ds != null)
            {
                ds.kill();
            }
        }
    }
}
