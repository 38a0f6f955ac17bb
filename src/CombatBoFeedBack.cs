/*
 * Shows the result of a slicing round for 0.8 seconds. Crits from index i onward are painted red,
 * and then the stored next state replaces this one, whose exit hides and resets every crit and the
 * slice canvas.
 */
using UnityEngine;

public class CombatBoFeedBack : State {
	int i;
	float duration;
	State next;

	public CombatBoFeedBack(int i, State next){
		this.i = i;
		this.next = next;
	}

	#region implemented abstract members of State
		
	public override void ExecuteEntry ()
	{
		duration = 0.8f;
		for (int j= i; j < MainControl.Instance.crits.Length; j++){
			CritScript cs = MainControl.Instance.crits[j];			
			cs.setRed();
		}
	}
	
	public override void ExecuteMain ()
	{
		// Counts Time.deltaTime without the physics time scale, so slow mode does not stretch this
		// pause.
		duration -= Time.deltaTime;
		if(duration <= 0){
			MainControl.Instance.Machine.ReplaceLastState(this.next);
		}
	}
	
	public override void ExecuteExit ()
	{
		MainControl.Instance.SliceCanvas.enabled = false;
		MainControl.Instance.SliceCanvas.gameObject.SetActive (false);
		MainControl.Instance.statsCanvas.enabled = true;
		foreach (CritScript cs in MainControl.Instance.crits) {
			cs.SetTouched(false);
			cs.isVisible (false);
			cs.collider2D.enabled = false;
		}
	}	
	#endregion


}
