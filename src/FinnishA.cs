/*
 * Runs one strike of a finishing chain. It adds score, plays the hit sound and sets both
 * animators. With the power-up active it covers twice the distance in half the time while draining
 * power points each step. On exit it kills the enemy only when the next state is exactly a
 * Finnish, so only the last strike in a chain does.
 */
using UnityEngine;

public class FinnishA : Moving
{
    GameObject enemy;
    State next;
    public FinnishA(GameObject enemy, State nextState) : base(nextState) {
        this.enemy = enemy;
        this.next = nextState;

    }

    public override void ExecuteEntry()
    {
        base.ExecuteEntry();
        if(MainControl.Instance.PowerButton.Active)
        {
            MoveAmount = MainControl.Instance.totalMoveAmount * 2;
            MoveTime = MainControl.Instance.totalMoveTime*0.5f;

            // The drain uses the fixed step length, both here on entry and again on every
            // ExecuteMain while the power-up stays active.
            MainControl.Instance.PowerButton.removePoints(Time.fixedDeltaTime);
            MainControl.Instance.player.FireActive(true);
        }
        MainControl.Instance.IncrementScore();
        MainControl.Instance.player.BladeTrailsActive(true);
        MainControl.Instance.player.anim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        enemy.gameObject.GetComponent<Animator>().SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);

        MainControl.Instance.player.PlaySoundFight();
    }

    public override void ExecuteMain()
    {
        if (MainControl.Instance.PowerButton.Active)
        {
            MainControl.Instance.PowerButton.removePoints(Time.fixedDeltaTime);
        }
        
        base.ExecuteMain();
    }

    public override void ExecuteExit()
    {
        // GetType equality matches Finnish itself, not a subclass of it.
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
