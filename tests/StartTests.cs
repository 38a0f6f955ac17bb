/*
 * Checks the first screen of a new game and the one-line answers to bad commands, reading screen
 * lines after opening play.
 */
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void PlayFromTheMenuStartsAGameWithScoreZeroAndFullHp()
    {
        Open("play");
        var screen = Screen();
        Assert.StartsWith("scene MainScene", screen[0]);
        Assert.Contains(screen, l => l.StartsWith("text score \"0\""));
        Assert.Contains("slider HP/l 100/100", screen);
        Assert.Equal(100, Control.player.HP);
    }

    [Fact]
    public void MistypedCommandsAndHiddenButtonsAnswerWithOneLineAndChangeNothing()
    {
        // An unknown command, a bad number, a button missing from the scene and a second bad press
        // each print one line, four in all.
        Run("jump", "wait x", "press retry", "press nothing");
        Assert.Equal(4, Printed.Count);
        Assert.StartsWith("unknown command: jump", Printed[0]);
        Assert.Equal("bad number: x", Printed[1]);
        Assert.Equal("no button retry in MainMenu", Printed[2]);
        Open("play");
        Printed.Clear();
        // In MainScene the retry button exists but is hidden. Pressing it prints one line and
        // leaves the score at 0.
        Run("press retry");
        Assert.Equal(new[] { "button retry is not shown now" }, Printed);
        Assert.Equal(0, Control.ScoreValue);
    }
}
