/*
 * Checks the menu buttons and the scenes they lead to. Each test starts from the MainMenu that
 * GameTest sets up and opens a scene with Open. It then drives the scene with press, wait and drag
 * commands. Results are read from scene objects, the live MainControl and the lines that Screen
 * prints. The tutorial tests land their jumps through JumpToNext, so they depend on its aim
 * arithmetic.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Theory]
    [InlineData("play", "MainScene")]
    [InlineData("tutorial", "Tutorial")]
    [InlineData("sensitivity", "Sensitivity")]
    [InlineData("more", "About")]
    public void MenuButtonsTurnThePiecesBackAndOpenTheirSceneASecondLater(string button, string scene)
    {
        MenuLoading menu = Object.FindObjectOfType<MenuLoading>();
        Canvas loading = Find("LoadingCanvas").GetComponent<Canvas>();
        // The first piece's angle is read before the press so that the single wait after it can be
        // measured as a turn of exactly one degree back.
        float turned = menu.r1.transform.rotation.eulerAngles.z;
        Run("press " + button, "wait");
        // Pressing any of these buttons sets the three pieces' r values to -50, 100 and -150.
        Assert.Equal(new[] { -50f, 100f, -150f }, new[] { menu.r1.r, menu.r2.r, menu.r3.r });
        Assert.Equal(turned - 1, menu.r1.transform.rotation.eulerAngles.z, 3);
        // One wait plus 47 more still leaves MainMenu showing with the loading canvas off. The
        // loop then waits until the canvas turns on. At that point a level load is in progress,
        // and one more wait completes the switch to the button's scene.
        Run("wait 47");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.False(loading.enabled);
        while (!loading.enabled) Run("wait");
        Assert.True(Application.isLoadingLevel);
        Run("wait");
        Assert.Equal(scene, Engine.SceneName);
    }

    [Fact]
    public void ExitQuits()
    {
        Run("press exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TutorialTipsStepThroughThenTouchesCountAndTheDragTipGoes()
    {
        Open("tutorial");
        Assert.Contains(Screen(), l => l.StartsWith("text tip1"));
        Assert.False(Find("TutorialMode").activeSelf);
        // A drag made while the first tip is up leaves the score at 0.
        Aim(90);
        Assert.Equal(0, Control.ScoreValue);
        Run("press next");
        Assert.Contains(Screen(), l => l.StartsWith("text tip2"));
        // The first next press showed tip2, and these two more end the tips. Tutorial mode and
        // input are then both on, and the drag hint is shown.
        Run("press next", "press next");
        Assert.True(Control.tutorialMode && Control.InputActive);
        Assert.Contains(Screen(), l => l.StartsWith("text dragText"));
        JumpToNext();
        Assert.Equal(10, Control.ScoreValue);
        // Twenty waits after the first scoring jump, the drag hint is gone from the screen.
        Run("wait 20");
        Assert.DoesNotContain(Screen(), l => l.StartsWith("text dragText"));

        // Pressing tip places exactly one child under tipSpot, which holds a DragTip, and brings
        // the drag hint back.
        Run("press tip", "wait");
        GameObject spot = Find("tipSpot");
        Assert.Equal(1, spot.transform.childCount);
        Assert.NotNull(spot.GetComponentInChildren<DragTip>());
        Assert.Contains(Screen(), l => l.StartsWith("text dragText"));
    }

    [Fact]
    public void TutorialShurikenFightEndsWithTheEndTip()
    {
        Open("tutorial");
        Run("press next", "press next", "press next");
        while (!Control.ShurikenCanvas.gameObject.activeSelf) JumpToNext();
        Run("wait 800");
        Assert.True(Control.endTip.activeSelf);
        Assert.False(Control.ShurikenCanvas.gameObject.activeSelf);
        // The player's position is unchanged after 100 more waits, so he stays put once the end
        // tip is up.
        Vector3 position = Control.player.transform.position;
        Run("wait 100");
        Assert.Equal(position, Control.player.transform.position);
        Run("press play", "wait");
        Assert.Equal("MainScene", Engine.SceneName);
    }

    [Fact]
    public void SensitivityStepsTheDragSpeedAndSavesIt()
    {
        Open("sensitivity");
        Assert.Contains(Screen(), l => l.StartsWith("text value \"0.06\""));
        // One inc press raises the speed from 0.06 to 0.065. A 20 pixel aim drag then moves
        // jumpAmount by 20 * 0.065 = 1.3.
        Run("press inc");
        Assert.Equal(0.065f, Control.dragSpeed, 4);
        float aim = Control.player.jumpAmount;
        Aim(20);
        Assert.Equal(aim + 20 * 0.065f, Control.player.jumpAmount, 3);
        // Twenty dec presses would go below zero, but the speed stops at 0.001. One inc then gives
        // 0.006, which is saved.
        for (int i = 0; i < 20; i++) Run("press dec");
        Assert.Equal(0.001f, Control.dragSpeed);
        Run("press inc", "press save", "wait");
        Assert.Equal("MainMenu", Engine.SceneName);

        Open("sensitivity");
        // A change that is closed rather than saved is dropped, so the next game still reads
        // 0.006.
        Run("press inc", "press close", "wait");
        Open("play");
        Assert.Equal(0.006f, Control.dragSpeed, 4);
    }

    [Fact]
    public void AboutOpensTheMarketAndGoesBack()
    {
        Open("more");
        Run("press market");
        // The market press must print the url line last, since only the last printed line is
        // checked.
        Assert.StartsWith("open url: market://details?id=", Printed.Last());
        Run("press menu", "wait");
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}
