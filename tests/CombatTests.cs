/*
 * Drives whole fights through the GameTest harness with scripted drag and wait commands, then
 * checks what the game printed and shows. As the test names and asserts treat them, StartFight(9)
 * gives the four-point swipe fight, StartFight(10) the sword-stroke fight and StartFight(8) the
 * shuriken fight. Results are read back from Control: the feedback sprite shown, player HP, score,
 * the button sliders, animator parameters, and how many "sound: …" lines were printed. Printed is
 * cleared before a later wait so that sound counts cover only that stretch. The last tests call
 * ShowText directly to check the streak multipliers and which ratings keep or break a run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>A swipe that begins beside the first point given and moves through the points in order.</summary>
    void Swipe(params CritScript[] crits)
    {
        // The drag starts 0.5 above the first point, so it begins outside that point and then
        // enters it; for points at (1,2) and (3,2) the command is "drag" followed by Px(1,2.5),
        // Px(1,2) and Px(3,2). With no points, the drag goes from (-7,-3.5) to (-7,-4), a stroke
        // that is expected to touch none of them.
        Vector3 first = crits.Length > 0 ? crits[0].transform.position : new Vector3(-7, -4, 0);
        Run("drag " + Px(first + new Vector3(0, 0.5f, 0)) + string.Concat(crits.Select(c => " " + Px(c.transform.position))) + (crits.Length == 0 ? " " + Px(first) : ""));
    }

    bool Shown(SpriteRenderer sprite) { return sprite.enabled; }

    [Fact]
    public void BoSwipeThroughAllFourPointsIsPerfect()
    {
        GameObject enemy = StartFight(9);
        Assert.True(Control.SliceCanvas.gameObject.activeSelf);
        // The four points must sit at distinct places, or one leg of the swipe could strike two
        // points at once.
        Assert.Equal(4, Control.crits.Select(c => c.transform.position).Distinct().Count());
        int score = Control.ScoreValue;
        Swipe(Control.crits);
        Run("wait");
        // A perfect swipe plays one "bo" sound per point, adds 40 to the score and puts 2 on the
        // life slider.
        Assert.Equal(4, Printed.Count(l => l == "sound: bo"));
        Assert.True(Shown(Control.FeedbackText.perfect));
        Assert.Equal(score + 40, Control.ScoreValue);
        Assert.Equal(2, Control.LifeButton.GetComponentInChildren<UnityEngine.UI.Slider>().value);

        Printed.Clear();
        // The finishing sequence that follows plays three "fight" sounds, leaves ExecuteBo at 4,
        // adds another 30 to the score and deactivates the enemy.
        Run("wait 220");
        Assert.Equal(3, Printed.Count(l => l == "sound: fight"));
        Assert.Equal(4, Control.player.anim.GetInteger("ExecuteBo"));
        Assert.False(Control.player.anim.GetBool("OnAir"));
        Assert.Equal(score + 40 + 30, Control.ScoreValue);
        Assert.False(enemy.activeSelf);
    }

    [Theory]
    [InlineData(1, "bad", 75, 0)]
    [InlineData(2, "ok", 100, 0)]
    [InlineData(3, "good", 100, 1)]
    public void BoRatingFollowsTheStrikesInOrder(int strikes, string rating, int hp, int lifePoints)
    {
        StartFight(9);
        Swipe(Control.crits.Take(strikes).ToArray());
        Run("wait");
        Assert.True(Shown((SpriteRenderer)typeof(ShowText).GetField(rating).GetValue(Control.FeedbackText)));
        Assert.Equal(hp, Control.player.HP);
        Assert.Equal(lifePoints, Control.LifeButton.GetComponentInChildren<UnityEngine.UI.Slider>().value);
        // Any point that the swipe did not strike turns red.
        Assert.All(Control.crits.Skip(strikes), c => Assert.Equal(Color.red, c.GetComponent<UnityEngine.UI.Image>().color));
        Printed.Clear();
        Run("wait 300");
        // The number of "fight" sounds is one less than the strikes, with none for a single
        // strike: 3 strikes give 2 and 2 give 1.
        Assert.Equal(strikes < 2 ? 0 : strikes - 1, Printed.Count(l => l == "sound: fight"));
    }

    [Fact]
    public void BoPointOutOfOrderEndsTheStrike()
    {
        StartFight(9);
        // Striking the second point first ends the strike at once as bad, and every point turns
        // red, including the one that was struck.
        Swipe(Control.crits[1], Control.crits[0]);
        Run("wait");
        Assert.True(Shown(Control.FeedbackText.bad));
        Assert.Equal(75, Control.player.HP);
        Assert.All(Control.crits, c => Assert.Equal(Color.red, c.GetComponent<UnityEngine.UI.Image>().color));
    }

    [Fact]
    public void BoTimerRunningOutEndsTheStrike()
    {
        StartFight(9);
        // The timer has not run out after 200 waits, so HP is still 100; by 230 it has, and the
        // fight is rated bad at a cost of 25 HP.
        Run("wait 200");
        Assert.Equal(100, Control.player.HP);
        Run("wait 30");
        Assert.Equal(75, Control.player.HP);
        Assert.True(Shown(Control.FeedbackText.bad));
    }

    /// <summary>A drag across the shown stroke's middle, turned the given degrees from square.</summary>
    void Slash(float offFromSquare)
    {
        SlashScript slash = Control.kenjutsuScript.GetComponentInChildren<SlashScript>();
        // The angle is the stroke's own direction plus (90 − offFromSquare) degrees, so 0 crosses
        // the stroke at a right angle and 90 runs along it. For a horizontal stroke and
        // offFromSquare = 3, the angle is 87°, along ≈ (0.052, 0.999), and the drag is 2 units
        // long, centred on the stroke's middle.
        Vector2 middle = (slash.StartPosition() + slash.EndPosition()) / 2;
        Vector2 d = slash.EndPosition() - slash.StartPosition();
        double angle = System.Math.Atan2(d.y, d.x) + (90 - offFromSquare) * System.Math.PI / 180;
        Vector2 along = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
        Run("drag " + Px(middle - along) + " " + Px(middle + along));
    }

    [Fact]
    public void SwordThreeSquareStrokesArePerfect()
    {
        GameObject enemy = StartFight(10);
        Assert.True(Control.KenCanvas.enabled);
        for (int i = 0; i < 3; i++)
        {
            // A stroke only 3° off square is expected to rate perfect each time.
            Slash(3);
            Assert.True(Shown(Control.FeedbackText.perfect));
        }
        Run("wait");
        Assert.Equal(100, Control.player.HP);
        // Three perfect strokes cost no HP and make the slow button available.
        Assert.True(Control.SlowButton.Available);
        Printed.Clear();
        Run("wait 300");
        Assert.Equal(3, Printed.Count(l => l == "sound: fight"));
        Assert.False(enemy.activeSelf);
    }

    [Theory]
    [InlineData(18, "good", 100, 1)]
    [InlineData(33, "ok", 100, 0)]
    [InlineData(60, "bad", 90, 0)]
    public void SwordStrokeIsRatedByHowSquareItCrosses(float offFromSquare, string rating, int hp, int slowPoints)
    {
        StartFight(10);
        Slash(offFromSquare);
        Assert.True(Shown((SpriteRenderer)typeof(ShowText).GetField(rating).GetValue(Control.FeedbackText)));
        Assert.Equal(hp, Control.player.HP);
        Assert.Equal(slowPoints, Control.SlowButton.GetComponentInChildren<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void SwordMissOrRunningOutOfTimeCountsAsAStroke()
    {
        StartFight(10);
        // Per the asserts, this drag is expected to miss the stroke: miss is shown and HP drops to
        // 85.
        Run("drag 20 20 60 20");
        Assert.True(Shown(Control.FeedbackText.miss));
        Assert.Equal(85, Control.player.HP);
        // The next stroke's timer has not run out after 125 waits but has by 135, and timing out
        // costs HP just as a miss does.
        Run("wait 125");
        Assert.Equal(85, Control.player.HP);
        Run("wait 10");
        Assert.True(Control.player.HP < 85);
        Run("wait 180");
        // Once every stroke has been used by misses or timeouts, the sword canvas is deactivated.
        Assert.False(Control.KenCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void ShurikensDeflectedInOneQuickSwipeArePerfect()
    {
        GameObject enemy = StartFight(8);
        Run("wait 20");
        // The shurikens are ordered right to left, and the drag starts 0.5 to the right of and
        // above the rightmost one.
        ShurikenScript[] shurikens = Control.shurikens.OrderByDescending(s => s.transform.position.x).ToArray();
        string path = "drag " + Px(shurikens[0].transform.position + new Vector3(0.5f, 0.5f, 0));
        for (int leg = 0; leg < 3; leg++)
            path += " " + Px(shurikens[leg].transform.position + (Vector3)(shurikens[leg].rigidbody2D.velocity * 0.02f * (1 + 3 * (leg + 1))));
        Run(path, "wait 20");
        Assert.Equal(3, Printed.Count(l => l == "sound: shuriken"));
        Assert.True(Shown(Control.FeedbackText.perfect));
        Assert.Equal(2, Control.PowerButton.GetComponentInChildren<UnityEngine.UI.Slider>().value);
        // Every deflected shuriken ends up moving upward.
        Assert.All(shurikens, s => Assert.True(s.rigidbody2D.velocity.y > 0));
        Printed.Clear();
        Run("wait 300");
        Assert.Equal(3, Printed.Count(l => l == "sound: fight"));
        Assert.False(enemy.activeSelf);
    }

    [Fact]
    public void ShurikensThatGetPastCostHpAndShowMiss()
    {
        StartFight(8);
        Run("wait 800");
        // With no deflections at all, the shurikens take 30 HP in total and the shuriken canvas
        // closes.
        Assert.Equal(70, Control.player.HP);
        Assert.False(Control.ShurikenCanvas.gameObject.activeSelf);
        Assert.Equal(1, Control.player.anim.GetInteger("ExecuteBo"));
    }

    [Fact]
    public void DefeatedEnemyFallsAwayAndGoesBackToThePool()
    {
        GameObject enemy = StartFight(9);
        Swipe(Control.crits.Take(2).ToArray());
        // Between the 80th and 100th wait, the beaten enemy's y falls. By the 140th wait it is
        // inactive, back in enemyPool and out of activeEnemies.
        Run("wait 80");
        float y = enemy.transform.position.y;
        Run("wait 20");
        Assert.True(enemy.transform.position.y < y);
        Run("wait 40");
        Assert.False(enemy.activeSelf);
        Assert.Contains(enemy, Control.enemyPool);
        Assert.DoesNotContain(enemy, Control.activeEnemies);
        // After two jumps from this BambooCount, exactly one enemy is active again.
        Control.BambooCount = 17;
        JumpToNext();
        JumpToNext();
        Assert.Single(Control.activeEnemies);
    }

    [Fact]
    public void StreaksOfTenDoubleAndQuadrupleEachJumpsScore()
    {
        Open("play");
        ShowText feedback = Control.FeedbackText;
        // Five perfects at 40 each give 200 and show x2, and the next jump then adds 20. Five more
        // perfects replace x2 with x4, and a jump then adds 40.
        for (int i = 0; i < 5; i++) feedback.ShowPerfect();
        Assert.True(feedback.x2.enabled);
        Assert.Equal(5 * 40, Control.ScoreValue);
        JumpToNext();
        Assert.Equal(5 * 40 + 20, Control.ScoreValue);
        for (int i = 0; i < 5; i++) feedback.ShowPerfect();
        Assert.True(feedback.x4.enabled && !feedback.x2.enabled);
        int score = Control.ScoreValue;
        JumpToNext();
        Assert.Equal(score + 40, Control.ScoreValue);
    }

    [Fact]
    public void BadMissAndOkBreakTheRuns()
    {
        Open("play");
        ShowText feedback = Control.FeedbackText;
        for (int i = 0; i < 10; i++) feedback.ShowPerfect();
        feedback.ShowOk();
        // An ok keeps GoodStrike set, while a bad clears both GoodStrike and PerfectStrike. After
        // ten more perfects, a miss still leaves GoodStrike set and x2 shown.
        Assert.True(feedback.GoodStrike);
        feedback.ShowBad();
        Assert.False(feedback.GoodStrike || feedback.PerfectStrike);
        for (int i = 0; i < 10; i++) feedback.ShowPerfect();
        feedback.ShowMiss();
        Assert.True(feedback.GoodStrike);
        Assert.True(feedback.x2.enabled);
        feedback.ShowGood();
        // The twenty perfects give 2 × 10 × 40 = 800, so the ok, bad, miss and good together add
        // 20.
        Assert.Equal(2 * 10 * 40 + 20, Control.ScoreValue);
    }

    [Fact]
    public void HpAtZeroAfterAFightKillsThePlayerAndEndsTheGame()
    {
        StartFight(9);
        // At 25 HP, the empty swipe rates bad for 25, as the other tests show, which leaves the
        // player at 0 HP when the fight ends. The player dies, the retry canvas opens in place of
        // the stats canvas, and one game is recorded as played.
        Control.player.HP = 25;
        Swipe();
        Run("wait 300");
        Assert.True(Control.player.anim.GetBool("Dead"));
        Assert.True(Control.retryCanvas.enabled);
        Assert.False(Control.statsCanvas.enabled);
        Assert.Equal(1, Control.saveControl.GetGamesPlayed());
    }
}
