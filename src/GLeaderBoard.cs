/*
 * Backs two buttons that sign in through the Unity Social API. On success one reports the saved
 * best score and then opens the Google Play leaderboard, and the other opens the achievements
 * screen. Any failure passes a message to displayText.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GLeaderBoard : MonoBehaviour {
	public TextVisibleTemp displayText;
	// Use this for initialization
	void Start () {
		
	}

	public void LeaderBoard()
	{
		
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				SaveScoreAndShowLeaderBoard();
			} else {
				displayText.ShowPerfect(3, "Unable to authenticate...");
			}
		});
	}

	public void Achievements()
	{
		
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				AuthAndShowAchieve();
			} else {
				displayText.ShowPerfect(3, "Unable to authenticate...");
			}
		});
	}

	void AuthAndShowAchieve()
	{
		Social.ShowAchievementsUI();
	}
	
	void SaveScoreAndShowLeaderBoard()
	{
		Social.ReportScore(MainControl.Instance.saveControl.GetMaxScore(), "YOUR_LEADERBOARD_ID", (bool success) => {
			if (success) {
				// The board opens only after the score report succeeds.
				PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			} else {
				displayText.ShowPerfect(3, "Unable to publish score...");
			}
		});
	}
}
