/*
 * Runs the sword-parry minigame against one enemy. On entry it sets the shared strike counter to
 * -1, shows the Ken timer, canvas and drawing line, and slows physics when the game is slowed. In
 * each round the player draws one line from touch start to touch end, and that line is tested
 * against the current target. ExecuteNotFixedMain reads touches while ExecuteMain runs the
 * countdown, so a round ends on release or on timeout. After three rounds FinnishIt turns the hit
 * count into a chain of finishing states and swaps that chain in for this state.
 */
using UnityEngine;

public class CombatKen : State
{
    LineRenderer AttackLine;
    Vector2 AttackLineStart;
    Vector2 AttackLineEnd;
    GameObject enemy;
    Animator enemyAnim;

    /// <summary>
    /// Rounds finished so far, counting hits, misses and timeouts alike; three ends the fight.
    /// </summary>
    int i;

    /// <summary>
    /// False while waiting for a new touch to begin, true while the current drag is being tracked.
    /// </summary>
    bool readMovement;

    /// <summary>
    /// Countdown for the current round, in physics-scaled seconds.
    /// </summary>
    float timeToLose;

    public CombatKen(GameObject enemy)
    {
        this.enemy = enemy;
        this.enemyAnim = enemy.GetComponent<Animator>();
    }

    public override void ExecuteEntry()
    {
        AttackLineStart = Vector2.zero;
        AttackLineEnd = Vector2.zero;

        // The animators receive the StrikeCount left by the previous state, so this must run
        // before the counter is reset to -1 below.
        MainControl.Instance.player.anim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        enemyAnim.SetInteger("ExecuteBo", MainControl.Instance.StrikeCount);
        MainControl.Instance.player.anim.SetBool("Shuriken", false);

        this.timeToLose = MainControl.Instance.TimeToJump*MainControl.Instance.KenTimeMult;
        MainControl.Instance.kenjutsuScript.gameObject.SetActive(true);

        MainControl.Instance.player.ResetPitch(0.8f);
        MainControl.Instance.KenTimer.gameObject.SetActive(true);
        readMovement = false;
        // Starting at -1 means that after three rounds and FinnishIt's +2 the value equals hits
        // plus one, from 1 to 4.
        MainControl.Instance.StrikeCount = -1;
        MainControl.Instance.KenCanvas.gameObject.SetActive(true);
        MainControl.Instance.KenCanvas.enabled = true;
        MainControl.Instance.ActiveInGameCanvas(false);

        i = 0;
        AttackLine = GameObject.FindGameObjectWithTag("AttackLine").GetComponent<LineRenderer>();
        AttackLine.SetPosition(0, Vector3.zero);
        AttackLine.SetPosition(1, Vector3.zero);

        AttackLine.enabled = true;
        if (MainControl.Instance.isGameSlowed)
        {
            // ExecuteMain scales the countdown by this value, so a 0.2 time scale makes each round
            // last five times longer in real time.
            MainControl.Instance.physics.timeScale = 0.2f;
            MainControl.Instance.KenTimer.SetFreezColor();
        }
        else
        {
            MainControl.Instance.KenTimer.SetNormalColor();
            MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
        }
    }

    public override void ExecuteMain()
    {
        // Example: TimeToJump 1 and KenTimeMult 2 give a 2 second round, which at time scale 0.2
        // takes 10 real seconds to run out.
        this.timeToLose -= Time.deltaTime * MainControl.Instance.physics.timeScale;
        MainControl.Instance.KenTimer.setTime(timeToLose, MainControl.Instance.TimeToJump * MainControl.Instance.KenTimeMult);

        if (timeToLose <= 0)
        {
            // A timeout judges whatever line is stored at that moment, which is the zero vectors
            // from the last reset if no touch has started.
            checkAttack();
        }

        if (i >= 3)
        {
            FinnishIt();
        }
    }

    public override void ExecuteNotFixedMain()
    {
        if (!MainControl.Instance.InputActive)
        {
            return;
        }

        if (readMovement)
        {
            ProcessInput();
        }
        else
        {
            WaitingForNewTouch();
        }
    }

    public override void ExecuteExit()
    {
        MainControl.Instance.KenTimer.gameObject.SetActive(false);
        MainControl.Instance.ActiveInGameCanvas(true);
        MainControl.Instance.kenjutsuScript.gameObject.SetActive(false);
        MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
        AttackLine.enabled = false;
    }

    private void WaitingForNewTouch()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                readMovement = true;
                Vector3 screenPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
                screenPos = Camera.main.ScreenToWorldPoint(screenPos);
                // A fixed depth of -6 keeps both line points in the same plane whatever the camera
                // distance.
                screenPos.z = -6;
                AttackLine.SetPosition(0, screenPos);
                AttackLine.enabled = true;
                AttackLineStart = screenPos;
            }
        }
    }

    private void ProcessInput()
    {
        if (readMovement)
        {
            if (Input.touchCount > 0)
            {
                Vector3 screenPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
                screenPos = Camera.main.ScreenToWorldPoint(screenPos);
                screenPos.z = -6;
                // The end point follows the finger every frame, so the drawn line tracks the drag
                // before release is judged.
                AttackLine.SetPosition(1, screenPos);
                AttackLineEnd = screenPos;
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    checkAttack();
                }
            }
        }
    }

    private void checkAttack()
    {
        if (MainControl.Instance.kenjutsuScript.TestParring(AttackLineStart, AttackLineEnd))
        {
            // Only successful parries raise StrikeCount, while i below advances on every call.
            MainControl.Instance.StrikeCount++;
        }

        i++;
        // Resets the countdown and clears the line so the next round starts fresh against a newly
        // generated target.
        this.timeToLose = MainControl.Instance.TimeToJump*MainControl.Instance.KenTimeMult;
        AttackLine.enabled = false;
        readMovement = false;
        AttackLineStart = Vector2.zero;
        AttackLineEnd = Vector2.zero;

        MainControl.Instance.kenjutsuScript.Generate();
    }

    private void FinnishIt()
    {
        // Worked mapping: 0 hits leave -1+2 = 1, which slows time and keeps the plain
        // Finnish(enemy) ending. 1, 2 or 3 hits give 2, 3 or 4, which build a chain of one, two or
        // three FinnishA steps. Any higher value also keeps the default.
        MainControl.Instance.StrikeCount += 2;

        State NextState = new CombatKenFeedback(new Finnish(enemy));

        if (MainControl.Instance.StrikeCount < 2)
        {
            MainControl.Instance.physics.timeScale = 0.2f;
        }
        else if (MainControl.Instance.StrikeCount == 2)
        {
            NextState = new CombatKenFeedback(new FinnishA(enemy, new Finnish(null)));
            // The multi-hit endings detach the enemy so it no longer follows its parent's
            // transform.
            this.enemy.transform.parent = null;
        }
        else if (MainControl.Instance.StrikeCount == 3)
        {
            NextState = new CombatKenFeedback(new FinnishA(enemy, new FinnishA(enemy, new Finnish(null))));
            this.enemy.transform.parent = null;
        }
        else if (MainControl.Instance.StrikeCount == 4)
        {
            NextState = new CombatKenFeedback(new FinnishA(enemy, new FinnishA(enemy, new FinnishA(enemy, new Finnish(null)))));
            this.enemy.transform.parent = null;
        }

        // The feedback state runs first and hands over to the chosen chain after its delay.
        MainControl.Instance.Machine.ReplaceLastState(NextState);
    }
}
