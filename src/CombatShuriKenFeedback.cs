/*
 * Waits 0.8 seconds of Time.deltaTime, without the physics time scale, before swapping in its
 * stored next state. On leaving it hides the shuriken canvas and turns the stats canvas back on.
 */
using UnityEngine;

public class CombatShuriKenFeedback : State
{
    float duration;
    State next;
    public CombatShuriKenFeedback(State next)
    {
        this.next = next;
    }

    public override void ExecuteEntry()
    {
        this.duration = 0.8f;
    }

    public override void ExecuteMain()
    {
        this.duration -= Time.deltaTime;
        if (this.duration <= 0.0f)
        {
            MainControl.Instance.Machine.ReplaceLastState(next);
        }
    }
    public override void ExecuteExit()
    {
        MainControl.Instance.ShurikenCanvas.enabled = false;
        MainControl.Instance.ShurikenCanvas.gameObject.SetActive(false);
        MainControl.Instance.statsCanvas.enabled = true;
    }

}
