/*
 * Tracks a power-up charge on a child Slider. Points fill it while the power is idle, and a full
 * slider makes it Available. UsePowerUp turns that into Active, and removePoints drains it back to
 * the idle state. Each use also reports progress to Google Play Games achievements when the local
 * user is signed in.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class PowerButton : MonoBehaviour {

	public string Use1TimesRef;
	public string Use3TimesRef;
	public string Use15TimesRef;

	int timesActive=0;

	public enum PowerUp
	{
		Fire,
		Slow,
		Life,
		YingYang
	};

	public PowerUp powerType;
	public Color InactiveColor;
	public Image activeImage;
	public TextVisibleTemp texto;
	Slider slider;
	public Image image;
	public bool Available = false;
	public bool Active = false; 

	AudioSource activeSound;

	// Use this for initialization
	void Start () 
	{
		timesActive = 0;
		slider = GetComponentInChildren<Slider>();
		Available = false;
		if(image != null)
		{
			image.color = this.InactiveColor;
		}
		activeImage.enabled = false;
		slider.value = 0;
		activeSound = GetComponent<AudioSource>();
	}
	
	public bool Maxed()
	{
		// The check is exact equality, but Slider clamps value to maxValue, so overfilling still
		// lands on it.
		if(slider.value == slider.maxValue)
		{
			return true;
		}
		return false;
	}
	
	public void addPoints(int points)
	{
		// Points are ignored while the charge is full or in use, so the slider only fills from
		// idle.
		if(!Active && !Available)
		{
			slider.value += points;
			texto.Show(1,"+"+points.ToString());
			if(slider.value>=slider.maxValue)
			{
				image.color = Color.white;
				Available = true;
			}
		}
	}

	public void removePoints(float points)
	{
		if(Active)
		{
			slider.value -= points;
			if(slider.value<=0)
			{
				image.color = this.InactiveColor;
				Available = false;
				Active = false;
				activeImage.enabled = false;
				if(this.activeSound != null)
				{
					activeSound.Stop();
				}
			}
		}
	}

	public void multMaxValueBy(float mult)
	{
		slider.maxValue*=mult;
	}
	
	public void removeAllPoints()
	{
		if(Active)
		{
			slider.value = 0f;
			image.color = this.InactiveColor;
			Available = false;
			Active = false;
			activeImage.enabled = false;
		}
	}

	public void UsePowerUp()
	{
		if(Available)
		{
			if(this.activeSound != null)
			{
				activeSound.Play();
			}
			Available = false;
			Active = true;
			activeImage.enabled = true;
			ProcessAchievements();
		}
	}

	void ProcessAchievements()
	{
		timesActive++;
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress (Use1TimesRef, 100, (bool success) => {});
			PlayGamesPlatform.Instance.IncrementAchievement(Use15TimesRef,1,(bool success)=>{});
			// timesActive counts uses since Start, including uses made while signed out, so the
			// third use in a session reports the three-use achievement.
			if(timesActive>=3)
			{
				Social.ReportProgress(Use3TimesRef,100,(bool success)=>{});
			}
		}
	}

}
