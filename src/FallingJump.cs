/*
 * Runs a jump that either ends the run or leads to a revive. On entry it spends a life power-up if
 * one is available; otherwise it sets Paused as the next state. Its travel is the share of
 * totalMoveAmount that matches the time left. On exit an active life power-up queues a two-second
 * revive; otherwise the score is saved and the retry screen is shown.
 */
using UnityEngine;

public class FallingJump : NormalJump
{

    float timeToGameOver;
    public FallingJump(float timeToGameOver) : base(null) {
        this.timeToGameOver = timeToGameOver;
    }

    public override void ExecuteEntry()
    {
        base.ExecuteEntry();
        
        if (MainControl.Instance.LifeButton.Available)
        {
            MainControl.Instance.LifeButton.UsePowerUp();
        }
        else
        {
            NextState = new Paused();
        }

        // Example: timeToGameOver 0.5 with totalMoveTime 1 and totalMoveAmount 8 gives a travel of
        // 4.
        MoveAmount = (timeToGameOver / MainControl.Instance.totalMoveTime) * MainControl.Instance.totalMoveAmount;
    }

    public override void ExecuteMain()
    {
        base.ExecuteMain();
    }

    public override void ExecuteExit()
    {
        if (MainControl.Instance.LifeButton.Active)
        {
            MainControl.Instance.Machine.AddState(new Revive(2.0f));
        }
        else
        {
            GameOver();
        }
    }

    void GameOver()
    {
        MainControl.Instance.saveControl.AddGamePlayed();
        MainControl.Instance.saveControl.SetMaxScore(MainControl.Instance.ScoreValue);
        MainControl.Instance.saveControl.Save();
        MainControl.Instance.tScore.text = MainControl.Instance.ScoreValue.ToString();
        MainControl.Instance.tHighScore.text = MainControl.Instance.saveControl.GetMaxScore().ToString();
        MainControl.Instance.statsCanvas.enabled = false;
        MainControl.Instance.retryCanvas.enabled = true;

        // AddGamePlayed runs first, so the current game is counted and an ad appears on every
        // seventh game.
        if (MainControl.Instance.saveControl.GetGamesPlayed() % 7 == 0)
        {
            AdBuddizBinding.ShowAd();
        }
    }
}
