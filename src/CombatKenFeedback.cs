/*
 * Waits 0.8 seconds of Time.deltaTime, without the physics time scale, and then replaces itself
 * with the state it was given. On leaving it hides the Ken canvas and turns the stats canvas back
 * on.
 */
using UnityEngine;

public class CombatKenFeedback : State
{
    float duration;
    State next;
    public CombatKenFeedback(State next)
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
        MainControl.Instance.KenCanvas.enabled = false;
        MainControl.Instance.KenCanvas.gameObject.SetActive(false);
        MainControl.Instance.statsCanvas.enabled = true;
    }

}
