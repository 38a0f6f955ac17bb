/*
 * Fades a sprite out. Show enables it and restarts a countdown, and each frame sets alpha to
 * remaining time over total time, so Show(2) gives alpha 0.5 after one second. When the countdown
 * reaches zero the sprite is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageVisibleTemp : MonoBehaviour 
{
	private SpriteRenderer spriter;
	private float duration = 1;
	private float totalDuration = 1;
	// Use this for initialization
	void Start () 
	{
		spriter = GetComponent <SpriteRenderer>();
		spriter.enabled = false;
	}

	public void Show(float duration)
	{
        this.duration = duration;
		this.totalDuration = duration;
		spriter.enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(spriter.enabled)
		{
			if(duration <= 0)
			{
				spriter.enabled = false;
				return;
			}

			duration -= Time.deltaTime;

			float ratio = duration / totalDuration;
			spriter.color = new Color(spriter.color.r, spriter.color.g, spriter.color.b, ratio);
		}
	}

}
