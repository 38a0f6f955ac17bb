using UnityEngine;
using UnityEngine.UI;

public class SliderTimerColor : MonoBehaviour {

	public Color normalColor;
	public Color FreezedColor;
	public Image img;
	public Image img2;
	public Slider lSlide;
	public Slider rSlide;
	public Sprite freez;
	public Sprite normal;

	// Use this for initialization
	void Start () 
	{
		img.color = normalColor;
		img2.color = normalColor;
	}
	
	public void SetNormalColor()
	{
		img.color = normalColor;
		img2.color = normalColor;
		img.sprite = normal;
		img2.sprite = normal;
	}

	public void SetFreezColor()
	{
		// The freeze look applies only while the slow power is active. Otherwise the call does
		// nothing.
		if(!MainControl.Instance.SlowButton.Active)
		{
			return;
		}
		img.sprite = freez;
		img2.sprite = freez;
		img.color = FreezedColor;
		img2.color = FreezedColor;
	}

	public void setTime(float time, float totalTime)
	{
		// This is a percentage of totalTime. For example, HP 75 of 100 gives 75, so the sliders
		// need a 0 to 100 range.
		float value = (time/totalTime) * 100;
		lSlide.value = value;
		rSlide.value = value;
	}
}
