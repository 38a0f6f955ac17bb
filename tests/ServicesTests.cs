/*
 * Covers saving, loading, achievements, the leaderboard and ads, all seen through printed lines
 * and the SaveControl getters. Saves go to PlayerInfo.dat in the per-test DataPath. PlayToGameOver
 * ends an open game with a score of 10 from one landed jump. The "network off" command makes
 * sign-in and reports silent.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    void PlayToGameOver()
    {
        JumpToNext();
        Aim(-300);
        Run("wait 220");
    }

    [Fact]
    public void SavedSettingsAndScoresAreReadBackByTheNextRun()
    {
        Open("sensitivity");
        // Drag speed is saved at 0.065, and sound and music are switched off. The game over then
        // writes the save file.
        Run("press inc", "press save", "wait");
        Open("play");
        Run("press pause", "press sound", "press music", "press continue");
        PlayToGameOver();
        Assert.True(File.Exists(Path.Combine(Engine.DataPath, "PlayerInfo.dat")));

        // A second start within the same test must read everything back: a best of 10, one game
        // played, 0.065, and sound and music off.
        Engine.Reset();
        Program.Start();
        Open("play");
        SaveControl save = Control.saveControl;
        Assert.Equal(new object[] { 10, 1, 0.065f, false, false },
            new object[] { save.GetMaxScore(), save.GetGamesPlayed(), save.GetDragSpeed(), save.GetSound(), save.GetMusic() });
        Assert.False(Control.IsSoundOn);
    }

    [Serializable]
    class Intruder
    {
        public int MaxScore = 99999;
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        Open("play");
        using (FileStream file = File.Create(Path.Combine(Engine.DataPath, "PlayerInfo.dat")))
            new BinaryFormatter().Serialize(file, new Intruder());
        // Loading a file that holds another type leaves the best score at 0.
        Control.saveControl.Load();
        Assert.Equal(0, Control.saveControl.GetMaxScore());
    }

    [Fact]
    public void ScoreAchievementsAreReportedOnceEachWhenSignedIn()
    {
        Open("play");
        Assert.Contains("signed in", Printed);
        JumpToNext();
        // The jump beforehand scores 10. Scores of 100 and then 26000 produce the record, count
        // and every score report up to 25000. The step to 27000 adds nothing, so each line appears
        // once.
        Control.ScoreValue = 100;
        Run("wait 2");
        Control.ScoreValue = 26000;
        Run("wait 2");
        Control.ScoreValue = 27000;
        Run("wait 2");
        string[] reports = Printed.Where(l => l.StartsWith("achievement")).ToArray();
        Assert.Equal(new[]
        {
            "achievement incremented: YOUR_ACHIEVEMENT_ID_RECORD_COUNT +1",
            "achievement reported: YOUR_ACHIEVEMENT_ID_NEW_RECORD 100%",
            "achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_100 100%",
            "achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_1000 100%",
            "achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_5000 100%",
            "achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_10000 100%",
            "achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_25000 100%",
        }, reports);
    }

    [Fact]
    public void TheNextGameReportsItsAchievementsToo()
    {
        Open("play");
        PlayToGameOver();
        // The game started by retry still reports: reaching 100 prints the score-100 achievement.
        Run("press retry", "wait");
        Control.ScoreValue = 100;
        Run("wait 2");
        Assert.Contains("achievement reported: YOUR_ACHIEVEMENT_ID_SCORE_100 100%", Printed);
    }

    [Fact]
    public void NothingIsReportedWithTheNetworkOff()
    {
        // Turning the network off before play means neither scoring nor an ultimate use prints a
        // sign-in or an achievement.
        Run("network off");
        Open("play");
        JumpToNext();
        Control.ScoreValue = 26000;
        Control.UltimateButton.addPoints(30);
        Run("press ultimate", "wait 2");
        Assert.DoesNotContain(Printed, l => l.StartsWith("achievement") || l == "signed in");
    }

    [Fact]
    public void PowerUpUsesReportTheirAchievements()
    {
        Open("play");
        // Across three ultimate uses, the first-use achievement is reported each time and the
        // fifteen-use count is incremented each time. The three-use achievement is reported once,
        // as the last line.
        for (int use = 0; use < 3; use++)
        {
            Control.UltimateButton.addPoints(50);
            Run("press ultimate", "wait");
        }
        string[] reports = Printed.Where(l => l.Contains("ULTIMATE")).ToArray();
        Assert.Equal(3, reports.Count(l => l == "achievement reported: YOUR_ACHIEVEMENT_ID_ULTIMATE_USED_1 100%"));
        Assert.Equal(3, reports.Count(l => l == "achievement incremented: YOUR_ACHIEVEMENT_ID_ULTIMATE_USED_15 +1"));
        Assert.Equal("achievement reported: YOUR_ACHIEVEMENT_ID_ULTIMATE_USED_3 100%", reports.Last());
        Assert.Single(reports, l => l.EndsWith("USED_3 100%"));
    }

    [Fact]
    public void LeaderboardSignsInReportsTheBestScoreAndShowsTheBoards()
    {
        Open("play");
        PlayToGameOver();
        Printed.Clear();
        // Each button signs in first. The leaderboard also reports the best score of 10 before
        // showing its board.
        Run("press leaderboard", "press achievements");
        Assert.Equal(new[]
        {
            "signed in", "score reported: 10 to YOUR_LEADERBOARD_ID", "leaderboard shown: YOUR_LEADERBOARD_ID",
            "signed in", "achievements screen shown",
        }, Printed);

        // With the network off, the leaderboard button shows the authentication message on screen.
        Run("network off", "press leaderboard");
        Assert.Contains(Screen(), l => l.StartsWith("text message \"Unable to authenticate...\""));
    }

    [Fact]
    public void AdsAreCachedEachGameAndShownAtEverySeventhGameOver()
    {
        Open("play");
        // Every game caches an ad. Only the seventh game over prints an ad shown.
        for (int game = 1; game <= 7; game++)
        {
            Assert.Contains("ads: cached", Printed);
            Printed.Clear();
            PlayToGameOver();
            Assert.Equal(game == 7, Printed.Contains("ads: ad shown"));
            Run("press retry", "wait");
        }
    }
}
