/*
 * Judges a parry against a randomly angled slash. Generate turns the object to a random
 * whole-degree angle from 0 to 179 and refreshes the child slash. TestParring checks that the
 * attack line crosses a collider and grades how close to perpendicular it is to the slash. It then
 * applies feedback, sound, life loss or slow-button points through MainControl.
 */
using UnityEngine;

public class KenjutsuSlashScript : MonoBehaviour
{
    private SlashScript slash;
	// Use this for initialization
	void Start () 
    {
        slash = GetComponentInChildren<SlashScript>();
        Generate();
	}

    public void Generate()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 180)));
        slash.UpdatePosition();
    }

    public bool TestParring(Vector2 attackStart, Vector2 attackEnd)
    {        
        // The mask excludes layers 0, 1 and 3 from the linecast.
        RaycastHit2D hit = Physics2D.Linecast(attackStart, attackEnd, ~((1 << 0) | (1 << 1) | (1 << 3)));
        if(hit.collider == null)
        {
            MainControl.Instance.player.ResetPitch(0.6f);
            MainControl.Instance.player.PlaySoundMiss();
            MainControl.Instance.FeedbackText.ShowMiss();
            MainControl.Instance.player.TakeLife(15);
            return false;
        }

        Vector2 touchDir = (slash.EndPosition() - slash.StartPosition()).normalized;
        Vector2 attackDir = (attackEnd - attackStart).normalized;

        float angle = Mathf.Abs(Vector2.Angle(touchDir, attackDir));
        // This is the distance from a right angle: an 80° or 100° cross gives offset 10 and counts
        // as perfect, while 120° gives 30 and counts as ok.
        float offset = Mathf.Abs(angle - 90);

        if(offset <= 10)
        {
            MainControl.Instance.FeedbackText.ShowPerfect();
            AddSlowPoints(2);
            MainControl.Instance.player.PlaySoundKen();
        }
        else if(offset <= 25)
        {
            MainControl.Instance.FeedbackText.ShowGood();
            AddSlowPoints(1);
            MainControl.Instance.player.PlaySoundKen();
        }
        else if(offset <= 40)
        {
            MainControl.Instance.FeedbackText.ShowOk();
            // An ok parry succeeds but earns no slow points.
            MainControl.Instance.player.PlaySoundKen();
        }
        else
        {
            MainControl.Instance.player.ResetPitch(0.5f);
            MainControl.Instance.player.PlaySoundKen();
            MainControl.Instance.FeedbackText.ShowBad();
            MainControl.Instance.player.TakeLife(10);
            return false;
        }

        return true;
    }

    void AddSlowPoints(int i)
    {
        // These flags are read after the Show call in TestParring, so a perfect parry (i = 2) adds
        // 8 points if PerfectStrike is set by then.
        if(MainControl.Instance.FeedbackText.PerfectStrike)
        {
            MainControl.Instance.SlowButton.addPoints(i * 4);
        }
        else if(MainControl.Instance.FeedbackText.GoodStrike)
        {
            MainControl.Instance.SlowButton.addPoints(i * 2);
        }
        else
        {
            MainControl.Instance.SlowButton.addPoints(i);
        }
    }
}
