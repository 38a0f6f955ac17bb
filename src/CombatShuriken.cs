/*
 * Runs the shuriken-cutting minigame. On entry it enables every shared shuriken at a random
 * position and direction, copies them into a local watch list and shows the finger trail.
 * ExecuteNotFixedMain turns finger drags into hit tests that reflect touched shurikens.
 * ExecuteMain counts shurikens falling below y -3 as misses and rewards quick consecutive cuts.
 * The counter i starts at 3 and drops once per cut and once per miss; at zero, once any combo has
 * had time to be scored, FinnishIt picks the follow-up states, or pauses in tutorial mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatShuriken : State
{
    GameObject enemy;

    /// <summary>
    /// Shurikens still to resolve; starts at 3 and falls by one per cut and per miss.
    /// </summary>
    int i;

    bool readMovement;

    List<ShurikenScript> shurikens;

    bool cutting;
    /// <summary>
    /// Set once a combo has been rewarded so the same combo is not paid twice.
    /// </summary>
    bool scored;

    float timeSinceLastCut;
    /// <summary>
    /// Number of cuts made within timeToCut of the previous one; the first cut counts because
    /// timeSinceLastCut starts at 0.
    /// </summary>
    float cutStrike;
    /// <summary>
    /// Largest gap in seconds between cuts for them to chain into one combo.
    /// </summary>
    float timeToCut = 0.35f;

    public CombatShuriken(GameObject enemy)
    {
        this.enemy = enemy;
        shurikens = new List<ShurikenScript>();
    }

    public override void ExecuteEntry()
    {
        MainControl.Instance.FingerTrail.gameObject.SetActive(true);
        readMovement = false;
        scored = false;
        MainControl.Instance.StrikeCount = -1;
        i = 3;
        timeSinceLastCut = 0;
        cutting = false;

        MainControl.Instance.ShurikenCanvas.gameObject.SetActive(true);
        MainControl.Instance.ShurikenCanvas.enabled = true;
        MainControl.Instance.ActiveInGameCanvas(false);

        MainControl.Instance.player.anim.SetBool("Shuriken", true);

        // The local list only tracks which shurikens can still fall for a miss, and removing from
        // it leaves MainControl's list as it is.
        shurikens.AddRange(MainControl.Instance.shurikens);

        SpawnShurikens();

        MainControl.Instance.player.ResetPitch(1f);
        if (MainControl.Instance.isGameSlowed)
        {
            MainControl.Instance.physics.timeScale = 0.2f;
        }
        else
        {
            MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
        }
    }

    public override void ExecuteMain()
    {
        CheckShurikens();

        if (cutting)
        {
            timeSinceLastCut += Time.deltaTime;
            // Example: cuts at 0 s and 0.2 s give cutStrike 2. If no third cut follows, a Good is
            // shown 0.35 s after the second cut and one power point is added before multipliers.
            if (timeSinceLastCut > timeToCut && !scored) {
                scored = true;
                if (cutStrike == 2)
                {
                    MainControl.Instance.FeedbackText.ShowGood();
                    AddPowerPoints(1);
                }
                else if (cutStrike == 3)
                {
                    MainControl.Instance.FeedbackText.ShowPerfect();
                    AddPowerPoints(2);
                }
                else
                {
                    // Clears the flag again so a single cut, or any other count, leaves the check
                    // open for later frames.
                    scored = false;
                }
            }
        }
    }

    public override void ExecuteNotFixedMain()
    {
        if (!MainControl.Instance.InputActive) {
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
        MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;

        MainControl.Instance.ActiveInGameCanvas(true);
        MainControl.Instance.FingerTrail.gameObject.SetActive(false);
        foreach (ShurikenScript shuri in MainControl.Instance.shurikens)
        {
            // Disabling the colliders stops leftover shurikens from being hit by touches after the
            // fight.
            shuri.collider2D.enabled = false;
        }
    }

    private void WaitingForNewTouch()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                readMovement = true;
            }
        }
    }

    private void ProcessInput()
    {
        if (readMovement)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Only Moved phases are tested, so a touch that lifts without moving cuts
                    // nothing.
                    checkTouch(Input.GetTouch(0).position);
                }
            }
        }
    }

    private void checkTouch(Vector2 pos)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(pos);
        Vector2 vec2Position = new Vector2(position.x, position.y);
        Collider2D Target = Physics2D.OverlapPoint(vec2Position);
        // The trail follows the finger on every move, even when nothing is hit.
        MainControl.Instance.FingerTrail.transform.localPosition = new Vector3(position.x, position.y, 0);
        if (Target != null && Target.tag == "Touchable")
        {
            cutting = true;
            // A cut later than timeToCut after the previous one adds nothing to cutStrike; the
            // count is not restarted here.
            if (timeSinceLastCut < timeToCut)
            {
                cutStrike++;
            }

            timeSinceLastCut = 0;
            ShurikenScript shuri = Target.GetComponent<ShurikenScript>();
            shuri.ReflectShuriken();
            MainControl.Instance.player.PlaySoundShuriken();
            i--;
            // Turning the collider off keeps a shuriken from being cut again by later moves, so
            // each one lowers i only once through cutting.
            Target.enabled = false;
        }
    }

    private void SpawnShurikens()
    {
        foreach (ShurikenScript shuri in MainControl.Instance.shurikens)
        {
            shuri.collider2D.enabled = true;
            shuri.SetRandomPosition();
            shuri.SetRandomDirection();
        }
    }

    private void CheckShurikens()
    {
        foreach (ShurikenScript shuri in shurikens)
        {
            // Falling below -3 in world y counts as a miss.
            if (shuri.gameObject.transform.position.y < -3)
            {
                i--;
                shurikens.Remove(shuri);
                MainControl.Instance.FeedbackText.ShowMiss();
                MainControl.Instance.player.PlaySoundFight();
                MainControl.Instance.player.TakeLife(10);
                // Removing from the list being iterated invalidates the foreach enumerator, so the
                // loop stops after one removal. Further misses are caught on later frames.
                break;
            }
        }

        if (i <= 0)
        {
            // Waiting twice timeToCut after the last cut lets the combo check in ExecuteMain,
            // which fires after timeToCut, finish first. With no cut at all the fight ends at
            // once.
            if (timeSinceLastCut > timeToCut*2 || !cutting)
            {
                FinnishIt();
            }
        }
    }

    private void FinnishIt()
    {
        // A lone cut never reaches the combo rewards, so it gets an Ok message here.
        if (cutStrike == 1)
        {
            MainControl.Instance.FeedbackText.ShowOk();
        }
        // StrikeCount is -1 from entry, and the +2 maps it to the cases below. A value below 2
        // slows time and keeps FinnishShuriken. Values of 2, 3 or 4 give an approach followed by
        // one, two or three FinnishA steps ending in Finnish(null).
        MainControl.Instance.StrikeCount += 2;
        State NextState = new CombatShuriKenFeedback(new FinnishShuriken(enemy));
        
        if (MainControl.Instance.StrikeCount < 2)
        {
            MainControl.Instance.physics.timeScale = 0.2f;
        }
        else if (MainControl.Instance.StrikeCount == 2)
        {
            this.enemy.transform.parent = null;
            NextState = new CombatShuriKenFeedback(new FinnishAproach(enemy, new FinnishA(enemy, new Finnish(null))));
        }
        else if (MainControl.Instance.StrikeCount == 3)
        {
            this.enemy.transform.parent = null;
            NextState = new CombatShuriKenFeedback(new FinnishAproach(enemy, new FinnishA(enemy, new FinnishA(enemy, new Finnish(null)))));
        }
        else if (MainControl.Instance.StrikeCount == 4)
        {
            this.enemy.transform.parent = null;
            NextState = new CombatShuriKenFeedback(new FinnishAproach(enemy, new FinnishA(enemy, new FinnishA(enemy, new FinnishA(enemy, new Finnish(null))))));
        }
		
		if (MainControl.Instance.tutorialMode) {
			// In tutorial mode the feedback state never runs, so its exit work of hiding the
			// shuriken canvas and showing the stats canvas is repeated here.
			MainControl.Instance.ShurikenCanvas.enabled = false;
	        MainControl.Instance.ShurikenCanvas.gameObject.SetActive(false);
	        MainControl.Instance.statsCanvas.enabled = true;
			MainControl.Instance.ActiveInGameCanvas(true);
            MainControl.Instance.Machine.ReplaceLastState(new Paused());
			MainControl.Instance.endTip.SetActive(true);
		} else {
        	MainControl.Instance.Machine.ReplaceLastState(NextState);
		}
    }

    private void AddPowerPoints(int i)
    {
        // The multiplier comes from FeedbackText's flags, read right after ShowGood or
        // ShowPerfect: Perfect quadruples and Good doubles. A Perfect combo with PerfectStrike set
        // adds 2×4 = 8 points.
        if (MainControl.Instance.FeedbackText.PerfectStrike)
        {
            MainControl.Instance.PowerButton.addPoints(i*4);
        }
        else if (MainControl.Instance.FeedbackText.GoodStrike)
        {
            MainControl.Instance.PowerButton.addPoints(i * 2);
        }
        else
        {
            MainControl.Instance.PowerButton.addPoints(i);
        }
    }
}
