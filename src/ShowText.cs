/*
 * Shows a rating sprite for each strike and keeps two streak counters that decide a score
 * multiplier marker and the PerfectStrike and GoodStrike flags. Each rating method updates the
 * counters, and then calcMultiple recomputes both flags and the x2 or x4 sprite.
 */
using UnityEngine;

public class ShowText : MonoBehaviour 
{
	int perfectCount = 0;
	int goodCount = 0;

	float duration = 1f;
	int neededStrikes = 10;

	[HideInInspector]
	public bool PerfectStrike = false;
	[HideInInspector]
	public bool GoodStrike = false;

	public SpriteRenderer x2;
	public SpriteRenderer x4;
	public SpriteRenderer miss;
	public SpriteRenderer bad;
	public SpriteRenderer ok;
	public SpriteRenderer good;
	public SpriteRenderer perfect;

	ImageVisibleTemp ix2;
	ImageVisibleTemp ix4;
	ImageVisibleTemp imiss;
	ImageVisibleTemp ibad;
	ImageVisibleTemp iok;
	ImageVisibleTemp igood;
	ImageVisibleTemp iperfect;
	
	// Use this for initialization
	void Start () 
	{
		imiss = miss.GetComponent<ImageVisibleTemp>();
		ibad = bad.GetComponent<ImageVisibleTemp>();
		iok = ok.GetComponent<ImageVisibleTemp>();
		igood = good.GetComponent<ImageVisibleTemp>();
		iperfect = perfect.GetComponent<ImageVisibleTemp>();
		
	}
	
	void SetMultiple(int i)
	{
		if(i==0)
		{
			x2.enabled = false;
			x4.enabled = false;
		}
		else if(i==2)
		{
			x2.enabled = true;
			x4.enabled = false;
		}
		else
		{
			// Any value other than 0 or 2 shows x4.
			x2.enabled = false;
			x4.enabled = true;
		}
	}

	public void ShowMiss()
	{
		imiss.Show(duration);
		// A miss ends a perfect streak first, and it clears the good streak only when there is no
		// perfect streak.
		if(perfectCount==0)
		{
			goodCount = 0;
		}
		else
		{
			perfectCount = 0;
		}

		calcMultiple();
	}

	public void ShowBad()
	{
		ibad.Show(duration);
		if(perfectCount==0)
		{
			goodCount = 0;
		}
		else
		{
			perfectCount = 0;
		}

		calcMultiple();
	}

	public void ShowOk()
	{
		iok.Show(duration);
		perfectCount = 0;
		calcMultiple();
	}

	public void ShowGood()
	{
		MainControl.Instance.addGoodBonusPoints();
		igood.Show(duration);
		goodCount++;
		calcMultiple();
	}

	public void ShowPerfect()
	{
		MainControl.Instance.addPerfectBonusPoints();
		iperfect.Show(duration);
		// A perfect counts in both counters, so the sum in calcMultiple counts it twice. Five
		// perfects in a row give 5 + 5 = 10 and the x2 marker.
		goodCount++;
		perfectCount++;
		calcMultiple();
	}

	void calcMultiple()
	{
		if(perfectCount>=neededStrikes)
		{
			SetMultiple(4);
			PerfectStrike = true;
			GoodStrike = false;
		}
		else if(goodCount+perfectCount>=neededStrikes)
		{
			SetMultiple(2);
			PerfectStrike = false;
			GoodStrike = true;
		}
		else
		{
			SetMultiple(0);
			PerfectStrike = false;
			GoodStrike = false;
		}
	}
}
