/*
 * Plays the main scene through the command loop, covering aiming, landing, scoring, the labelled
 * bamboo, enemy spawning, falling to game over, retry, pause and the sound switches. Most tests
 * open play and land jumps with JumpToNext. FallAfterOneJump gives several tests a shared game
 * over worth 10 points. Checks read MainControl fields directly, as well as the printed lines and
 * screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void DraggingAimsAndReleasingOverTheNextBambooJumpsOntoIt()
    {
        Open("play");
        // The Y of the path's third child is taken as a reference. A 20 pixel drag must raise it
        // by more than 0.2.
        float checkY = Control.pathTransform.GetChild(2).position.y;
        Aim(20);
        Assert.True(Control.pathTransform.GetChild(2).position.y > checkY + 0.2f);
        Assert.Equal(0, Control.ScoreValue);

        // Element 2 is taken as the landing target. After the jump it must have scrolled to x 0,
        // with the player standing at its first child's height.
        GameObject next = Control.OrderedmovingObjects[2];
        JumpToNext();
        Assert.Equal("10", Control.score.text);
        Assert.Equal(0, next.transform.position.x, 3);
        Assert.Equal(next.transform.GetChild(0).position.y, Control.player.transform.position.y, 1);
        // One landed jump moves the first parallax material's offset to 0.23, and the timer slider
        // is back above 90.
        Assert.Equal(0.23f, Control.paralaxM1.mainTextureOffset.x, 3);
        Assert.True(Control.MainTimer.lSlide.value > 90);

        Printed.Clear();
        // Within 110 further waits the jump sound is printed again, with no new command.
        Run("wait 110");
        Assert.Contains("sound: jump", Printed);
    }

    [Fact]
    public void TheTwentyFifthBambooIsLabelledAndTheGameGoesFaster()
    {
        Open("play");
        // Starting the count at 22 means the two jumps below make the 25th bamboo appear. Exactly
        // one bamboo carries a non-empty label, and it reads "25".
        Control.BambooCount = 22;
        JumpToNext();
        JumpToNext();
        GameObject labelled = Control.OrderedmovingObjects.Single(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text != "");
        Assert.Equal("25", labelled.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.InRange(labelled.transform.position.y, -2.5f, -1f);
        // By now the time to jump has become 0.8 * 0.74 = 0.592, and the label shows 1.48s.
        Assert.Equal(0.8f * 0.74f, Control.TimeToJump, 4);
        Assert.Equal("1.48s", Control.timeLabel.text);
        // Landing on the labelled bamboo adds 15 rather than 10: 10 + 10 + 15 = 35.
        JumpToNext();
        Assert.Equal(35, Control.ScoreValue);
    }

    [Fact]
    public void EveryNinthBambooGetsAnEnemyFromThePool()
    {
        Open("play");
        // With the count at 8, the second jump brings the ninth bamboo. It must carry the single
        // active enemy under a parent tagged Moving, leaving 2 enemies in the pool.
        Control.BambooCount = 8;
        JumpToNext();
        JumpToNext();
        GameObject enemy = Assert.Single(Control.activeEnemies);
        Assert.True(enemy.activeSelf);
        Assert.Equal("Moving", enemy.transform.parent.parent.gameObject.tag);
        Assert.Equal(2, Control.enemyPool.Count);
    }

    /// <summary>
    /// Lands once for 10 points, then drags the aim 300 pixels down and only waits. The timer runs
    /// out with the aim over no bamboo, and 220 waits cover the fall to game over.
    /// </summary>
    void FallAfterOneJump()
    {
        Open("play");
        JumpToNext();
        Aim(-300);
        Run("wait 220");
    }

    [Fact]
    public void RunningOutOfTimeOverNoBambooFallsAndEndsTheGame()
    {
        FallAfterOneJump();
        Assert.False(Control.statsCanvas.enabled);
        Assert.True(Control.retryCanvas.enabled);
        // Score and high score both read 10, one game is counted, and the retry button is on
        // screen.
        Assert.Equal("10", Control.tScore.text);
        Assert.Equal("10", Control.tHighScore.text);
        Assert.Equal(1, Control.saveControl.GetGamesPlayed());
        Assert.Contains(Screen(), l => l.StartsWith("button retry"));
    }

    [Fact]
    public void RetryStartsAFreshGameThatKeepsTheHighScore()
    {
        FallAfterOneJump();
        // Retry builds a new MainControl. It starts at score 0 and 100 HP with the player at (0,
        // -1.5, 0), while the stored best of 10 is kept.
        MainControl old = Control;
        Run("press retry", "wait 2");
        Assert.NotSame(old, Control);
        Assert.Equal("0", Control.score.text);
        Assert.Equal(100, Control.player.HP);
        Assert.Equal(new Vector3(0, -1.5f, 0), Control.player.transform.position);
        Assert.Equal(10, Control.saveControl.GetMaxScore());
        JumpToNext();
        Assert.Equal(10, Control.ScoreValue);

        // Leaving through the pause menu and opening play again also starts from 0.
        Run("press pause", "press menu", "wait 2");
        Open("play");
        Assert.Equal(0, Control.ScoreValue);
        JumpToNext();
        Assert.Equal("10", Control.score.text);
    }

    [Fact]
    public void PauseStopsTheGameAndContinueResumesIt()
    {
        Open("play");
        JumpToNext();
        Run("press pause", "wait 50");
        // These are read after the pause. Neither the timer nor the aim changes through a drag and
        // 50 waits.
        float timer = Control.MainTimer.lSlide.value, aim = Control.player.jumpAmount;
        Aim(100);
        Run("wait 50");
        Assert.Equal(timer, Control.MainTimer.lSlide.value);
        Assert.Equal(aim, Control.player.jumpAmount);
        Assert.Contains(Screen(), l => l == "button continue");

        // Ten waits after continue the timer has drained below its paused value, and the pause
        // panel is hidden.
        Run("press continue", "wait 10");
        Assert.True(Control.MainTimer.lSlide.value < timer);
        Assert.False(Control.PauseObject.activeSelf);
    }

    [Fact]
    public void SoundAndMusicSwitchesAreMarkedAndKeptForTheNextGame()
    {
        Open("play");
        // Both switches are turned off from the pause panel. The noSound image then shows, and the
        // music stops.
        Run("press pause", "press sound", "press music");
        Assert.Contains(Screen(), l => l.StartsWith("image PausePanel/noSound"));
        Assert.False(Control.music.isPlaying);
        Run("press menu", "wait 2");
        Assert.Equal("MainMenu", Engine.SceneName);

        // The next game keeps both off: a landed jump prints no jump sound and the music stays
        // silent until both are pressed again.
        Open("play");
        Printed.Clear();
        JumpToNext();
        Assert.DoesNotContain("sound: jump", Printed);
        Assert.False(Control.music.isPlaying);
        Run("press pause", "press sound", "press music");
        Assert.True(Control.IsSoundOn);
        Assert.True(Control.music.isPlaying);
    }
}
