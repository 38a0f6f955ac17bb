using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

/// <summary>
/// Unlocks score achievements as the current score rises. MainControl.Instance must exist before
/// Start runs.
/// </summary>
public class Achivments : MonoBehaviour {

	int lastScore;         //poslednje najveci rezultat
	int personalScore;     //prosli najveci rezultat
	bool authenticated;    

	// bool za svaki rezultat

	bool[] achievements;
	

	// Use this for initialization
	void Start () {
		//Pokretanje adbuddiz servisa
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();
		authenticated = false;                                       //true = igrac izulogovan
		lastScore = 0;                                               //inicijalizacija poslednjeg rezultata
		// One flag per check: indices 0 to 4 are the 100 to 25000 thresholds, and index 5 is the
		// new-record check.
		achievements = new bool[6];

		// This is read once, so a record means beating the best stored when this component
		// started.
		personalScore = MainControl.Instance.saveControl.GetMaxScore();   //inicijalizacija max rezultata iz saveControl class
		PlayGamesPlatform.Activate ();


		// Sign-in is tried only when a network is reachable. Offline, authenticated stays false
		// and nothing is reported this session.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
				Social.localUser.Authenticate(success=>{
					if(success)                                     // prijava ka google play acc ako je neprijavljen
					{ 
						authenticated = true; 
					}
				});
		}
	}
	
	// Update is called once per frame
	void Update () {
		// lastScore only grows, so each rise runs one check. For example, a score going from 950
		// to 1020 reaches the 1000 check.
		if (authenticated && lastScore < MainControl.Instance.ScoreValue) {            //zavisno od najveceg poena pokazuje bedz

			lastScore = MainControl.Instance.ScoreValue;
			ShowScoreAchivment ();
		}
	}

	void ShowScoreAchivment()
	{
		// A flag is set only when its callback reports success, so later score rises report it
		// again until then.
		if (!achievements [0]) {
			if (lastScore >= 100) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SCORE_100", 100.0f, success=>{
					achievements[0] = success;
				});
			}
		}
		if (!achievements [1]) {
			if (lastScore >= 1000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SCORE_1000", 100.0f, success=>{
					achievements[1] = success;
				});
			}
		}
		if (!achievements [2]) {
			if (lastScore >= 5000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SCORE_5000", 100.0f, success=>{
					achievements[2] = success;
				});
			}
		}
		if (!achievements [3]) {
			if (lastScore >= 10000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SCORE_10000", 100.0f, success=>{
					achievements[3] = success;
				});
			}
		}
		if (!achievements [4]) {
			if (lastScore >= 25000) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SCORE_25000", 100.0f, success=>{
					achievements[4] = success;
				});
			}
		}
		if (!achievements [5]) {
			if (lastScore > personalScore) {
				PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_RECORD_COUNT",1,success =>{
					achievements [5] = success;
				});
				//da svi vide kolici je poen
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NEW_RECORD", 100.0f, success=>{
					achievements[5] = success;
				});
			}
		}
	}
}
