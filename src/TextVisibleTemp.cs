/*
 * Shows a Text message in one of three colors and fades it out over the given number of seconds,
 * then hides it.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class TextVisibleTemp : MonoBehaviour {

	public Color normalColor;
	public Color GoodColor;
	public Color PerfectColor;

	private UnityEngine.UI.Text texto;
	private float duration = 1.0f;
	private float totalDuration = 1.0f;
	// Use this for initialization
	void Start () {
		texto = GetComponent<UnityEngine.UI.Text> ();
		texto.enabled = false;
	}

	public void Show(float duration, string s){
		texto.color = normalColor;
		display (duration, s);
	}

	public void ShowGood(float duration, string s){
		texto.color = GoodColor;
		display (duration, s);
	}

	public void ShowPerfect(float duration, string s){
		texto.color = PerfectColor;
		display (duration, s);
	}

	private void display(float duration, string s){
		this.duration = duration;
		totalDuration = duration;
		texto.text = s;
		texto.enabled = true;
	}

	// Update is called once per frame
	void Update (){
		if (texto.enabled) {
			if (duration <= 0.0f) {
				texto.enabled = false;
			} else {
				duration -= Time.deltaTime;
				// Alpha falls linearly from 1. With a duration of 2, alpha is .5 after one second.
				// The first Update that finds duration at zero or below hides the text.
				float alpha = duration/totalDuration;
				texto.color = new Color(texto.color.r,texto.color.g,texto.color.b,alpha);
			}
		}
	}
}
