/*
 * Exercises the slow, power, life and ultimate buttons and their meters. Tests fill a meter
 * directly with addPoints, then press its button or call UsePowerUp. They read back the time
 * scale, the timer's sprites and colours, HP, the meters and the printed sounds. Meter reads the
 * button's child Slider. StartFight is used where a power must act inside a fight, or where
 * buttons must be refused there.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerTests : GameTest
{
    static Slider Meter(PowerButton button) { return button.GetComponentInChildren<Slider>(); }

    [Fact]
    public void SlowRunsTimeAtAFifthWithTheFreezeLookWhileTheMeterDrains()
    {
        Open("play");
        // Four points are enough to make slow pressable. Once it runs, the time scale is 0.2, the
        // timer shows the freeze sprite and colour, and the label reads 4.00s.
        Control.SlowButton.addPoints(4);
        Run("press slow", "wait");
        Assert.Equal(0.2f, Control.physics.timeScale);
        Assert.Equal("freeze", Control.MainTimer.img.sprite.name);
        Assert.Equal(Control.MainTimer.FreezedColor, Control.MainTimer.img2.color);
        Assert.Equal("4.00s", Control.timeLabel.text);
        // After 202 waits the meter has drained. Slow turns off, the normal sprite returns and the
        // time scale is back at 0.4.
        Run("wait 202");
        Assert.False(Control.SlowButton.Active);
        Assert.Equal("normal", Control.MainTimer.img.sprite.name);
        Assert.Equal(0.4f, Control.physics.timeScale);
    }

    [Fact]
    public void SlowPressedInMidJumpShowsTheFreezeLookOnLanding()
    {
        Open("play");
        Control.SlowButton.addPoints(4);
        // Passing the press as an in-air command fires slow right after the release. Landing must
        // still show the freeze sprite.
        JumpToNext("press slow");
        Assert.True(Control.SlowButton.Active);
        Assert.Equal("freeze", Control.MainTimer.img.sprite.name);
    }

    [Fact]
    public void AReviveThatEndsSlowLeavesTheGameUnslowed()
    {
        Open("play");
        JumpToNext();
        // Life and slow are both filled before the miss. Slow is pressed 80 waits into the fall,
        // and the revive that follows must leave slow inactive and the game unslowed.
        Control.LifeButton.addPoints(4);
        Control.SlowButton.addPoints(4);
        Aim(-300);
        Run("wait 80", "press slow", "wait 300");
        Assert.Contains("sound: revive", Printed);
        Assert.False(Control.SlowButton.Active || Control.isGameSlowed);
        // A freshly filled slow must still work after that revive and show the freeze sprite.
        Control.SlowButton.addPoints(4);
        Run("press slow", "wait");
        Assert.Equal("freeze", Control.MainTimer.img.sprite.name);
    }

    [Fact]
    public void AFallWithAFullLifeMeterRevivesOnTheNextBamboo()
    {
        Open("play");
        JumpToNext();
        // Taking 30 HP first shows that the revive restores HP to 100. Power is also running, so
        // the revive can be seen ending it.
        Control.player.TakeLife(30);
        Control.LifeButton.addPoints(4);
        Control.PowerButton.addPoints(4);
        Run("press power");
        Aim(-300);
        Run("wait 250");
        Assert.True(Control.player.summon1.enableEmission);
        Assert.Contains("sound: revive", Printed);
        Run("wait 100");
        Assert.Equal(100, Control.player.HP);
        // The revive puts the player at the height of the next platform's first child, with that
        // platform at x 0. The life meter is emptied and no retry canvas opens.
        Assert.Equal(Control.nextPlatform.transform.GetChild(0).position.y, Control.player.transform.position.y);
        Assert.Equal(0, Control.nextPlatform.transform.position.x, 2);
        Assert.Equal(0, Meter(Control.LifeButton).value);
        Assert.False(Control.LifeButton.Active || Control.PowerButton.Active);
        Assert.False(Control.retryCanvas.enabled);
        // The jump after the revive adds 10, for 20 in all, so power no longer doubles the score.
        JumpToNext();
        Assert.Equal(20, Control.ScoreValue);
    }

    [Fact]
    public void PowerShowsFireDoublesJumpsAndSendsTheFinishingMovesTwiceAsFar()
    {
        Open("play");
        // While power runs, fire is emitted and a single landed jump scores 20 instead of 10.
        Control.PowerButton.addPoints(4);
        Run("press power", "wait");
        Assert.True(Control.player.fire.enableEmission);
        JumpToNext();
        Assert.Equal(20, Control.ScoreValue);

        StartFight(9);
        Control.PowerButton.addPoints(4);
        // UsePowerUp is called directly because the buttons cannot be pressed in a fight.
        Control.PowerButton.UsePowerUp();
        float offset = Control.paralaxM1.mainTextureOffset.x;
        // One drag runs from half a unit above the first crit, through it, to the second crit.
        Run("drag " + Px(Control.crits[0].transform.position + new Vector3(0, 0.5f, 0)) + " " + Px(Control.crits[0].transform.position) + " " + Px(Control.crits[1].transform.position));
        Run("wait 150");
        // The finishing moves shift the parallax by (4.6 + 1.61) * 0.1 = 0.621.
        Assert.Equal((4.6f + 1.61f) * 0.1f, Control.paralaxM1.mainTextureOffset.x - offset, 2);
    }

    [Fact]
    public void UltimateRestoresHpRaisesItsMaximumAndSetsTheTimeToJump()
    {
        Open("play");
        // HP is cut to 50 and the ultimate meter filled with 30. Using it restores 100 HP, sets
        // the meter's maximum to 36 and empties it, and sets the time to jump to 0.56.
        Control.player.TakeLife(50);
        Control.UltimateButton.addPoints(30);
        Run("press ultimate", "wait");
        Assert.Equal(100, Control.player.HP);
        Assert.Equal(36, Meter(Control.UltimateButton).maxValue, 3);
        Assert.Equal(0, Meter(Control.UltimateButton).value);
        Assert.Equal(0.56f, Control.TimeToJump);
        Assert.False(Control.UltimateButton.Active);
    }

    [Fact]
    public void MeterFillsWhenIdleIsUsedWhenFullAndGoesBackToIdleWhenDrained()
    {
        Open("play");
        PowerButton slow = Control.SlowButton;
        // Three points are not enough to make the meter available, but three more are, and the
        // image turns white. One more point still leaves the meter at 4, so 4 is its top.
        slow.addPoints(3);
        Assert.False(slow.Available);
        slow.addPoints(3);
        Assert.True(slow.Available);
        Assert.Equal(Color.white, slow.image.color);
        slow.addPoints(1);
        Assert.Equal(4, Meter(slow).value);
        // While the power runs, adding then removing one point leaves the meter at 3.
        slow.UsePowerUp();
        slow.addPoints(1);
        slow.removePoints(1);
        Assert.Equal(3, Meter(slow).value);
        // Draining the last 3 points returns the button to idle: not active, not available, the
        // active image off and the inactive colour shown.
        slow.removePoints(3);
        Assert.False(slow.Active || slow.Available || slow.activeImage.enabled);
        Assert.Equal(slow.InactiveColor, slow.image.color);

        // Two landed jumps put some points into the ultimate meter.
        JumpToNext();
        JumpToNext();
        Assert.True(Meter(Control.UltimateButton).value > 0);
    }

    [Fact]
    public void NoPowerUpCanBePressedDuringAFight()
    {
        // During a fight, pressing slow prints only the not-shown line and leaves slow off, even
        // with a full meter.
        StartFight(10);
        Control.SlowButton.addPoints(4);
        Printed.Clear();
        Run("press slow");
        Assert.Equal(new[] { "button slow is not shown now" }, Printed);
        Assert.False(Control.SlowButton.Active);
    }
}
