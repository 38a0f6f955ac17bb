/*
 * Runs a slicing round in a fight, where the player must drag through the crits in array order
 * before a timer runs out. ExecuteNotFixedMain reads touches and marks the crits that are hit, and
 * ExecuteMain counts the timer down and has ReadSlices check each hit against the current target.
 * StrikeCount, shared through MainControl, tallies the correct cuts. FinnishIt grades that tally
 * and replaces this state with a CombatBoFeedBack that holds the follow-up state chain.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CombatBo : State {
	CritScript currentTarget;
	List<CritScript> critPool;
	GameObject enemy;
	Animator enemyAnim;
	/// <summary>
	/// Index into MainControl.Instance.crits of the crit that must be cut next. It is also passed
	/// to the feedback state as the first crit to paint red.
	/// </summary>
	int i;
	/// <summary>
	/// Stays false until a new touch begins, so a finger already down when the state starts cannot
	/// cut.
	/// </summary>
	bool readMovement;
	float timeToLose;

	public CombatBo(GameObject enemy){
		critPool = new List<CritScript>();
		this.enemy = enemy;
		this.enemyAnim = enemy.GetComponent<Animator> ();
	}

	#region implemented abstract members of State
	public  override void ExecuteEntry()
	{
		ActiveCombateMode (true);
		this.readMovement = false;
		// Starts at -1 so that after n correct cuts, plus the increment in FinnishIt, the count
		// equals n.
		MainControl.Instance.StrikeCount = -1;
		MainControl.Instance.player.anim.SetInteger ("ExecuteBo", MainControl.Instance.StrikeCount);
		enemyAnim.SetInteger ("ExecuteBo", MainControl.Instance.StrikeCount);
		MainControl.Instance.player.anim.SetBool ("Shuriken", false);
		
		i = 0;
		currentTarget = MainControl.Instance.crits [i];
		//Caso seja necessario inicializar as visibilidades dos criticos esta eh a parte correta para a mudanca.
		critPool.AddRange (MainControl.Instance.crits);
		GenerateSlices ();
		foreach (CritScript cs in this.critPool) {
			cs.SetTouched(false);
			cs.collider2D.enabled = true;
			cs.isVisible(true);
		}
		// In slow mode the physics time scale of 0.2 also slows the countdown in ExecuteMain, so
		// the limit lasts five times as long in real time.
		timeToLose = MainControl.Instance.TimeToJump*MainControl.Instance.BoTimeMult;
		if (MainControl.Instance.isGameSlowed) {
			MainControl.Instance.physics.timeScale = 0.2f;
			MainControl.Instance.BoTimer.SetFreezColor();
		} else {
			MainControl.Instance.BoTimer.SetNormalColor();
			MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		}
	
	}

	public override void ExecuteMain ()
	{
		// Scaled by the physics time scale, so at 0.2 each real second removes only 0.2 seconds.
		timeToLose -= Time.deltaTime*(MainControl.Instance.physics.timeScale);
		MainControl.Instance.BoTimer.setTime (timeToLose, MainControl.Instance.TimeToJump*MainControl.Instance.BoTimeMult);
		if (timeToLose <= 0) {
			FinnishIt();
		}
		ReadSlices ();
	}

	public override void ExecuteNotFixedMain()
	{
		if(!MainControl.Instance.InputActive){
			return;
		}

		if(readMovement){
			ProcessInput();
		}else{
			WaitingForNewTouch();
		}
	}
	
	public  override void ExecuteExit()
	{
		MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		MainControl.Instance.BoTimer.gameObject.SetActive (false);
		MainControl.Instance.ActiveInGameCanvas (true);
	}
	#endregion

	void WaitingForNewTouch(){
		if(Input.touchCount > 0) {
			// Only a fresh touch arms reading. ProcessInput then cuts while the touch moves and
			// grades the round when it ends.
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				this.readMovement = true;
			}
		}
	}

	void ProcessInput(){
		if(this.readMovement){
			if(Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Moved) {
					checkTouch(Input.GetTouch(0).position);
				}else if(Input.GetTouch(0).phase == TouchPhase.Ended) {
					FinnishIt();
				}
			}
		}
	}

	void checkTouch(Vector2 pos){
			Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			Collider2D hitcollider = Physics2D.OverlapPoint(touchPos);
			if(hitcollider) {
				if(hitcollider.tag=="Touchable"){
					CritScript target= hitcollider.GetComponent<CritScript>();
					target.SetTouched(true);
					target.isOver(true);
					// Disabling the collider keeps a crit from being hit again during the same
					// drag.
					hitcollider.enabled = false;
				}
		}
	}

	void GenerateSlices(){
		foreach (CritScript cs in critPool) {
			cs.SetRandomPosition();
		}

		// This second pass runs only after every crit has its new random position.
		foreach (CritScript cs in critPool) {
			cs.UpdateSlashPositions();
		}
	}

	void ReadSlices(){
		//Leitura de cortes para por em atual target
		if(critPool.Count > 0){
			foreach (CritScript cs in critPool) {
				// Only the first touched crit is handled per frame.
				if(cs.touched){
						
					if(cs == currentTarget){
						MainControl.Instance.StrikeCount+=1;
						// The index stops at the last crit, so currentTarget stays valid after the
						// final cut.
						if(i < MainControl.Instance.crits.Length-1){
							i++;
						}
						currentTarget=MainControl.Instance.crits[i];
						critPool.Remove(cs);
						// Leaving the loop is required because the pool was just modified inside
						// the foreach.
						break;
					}else{
						// A crit cut out of order ends the round at once with the cuts made so
						// far.
						FinnishIt();
						critPool.Clear();
						break;
					}
				}
			}
		}else{
			// An empty pool means every crit was cut in order.
			FinnishIt();
		}
	}

	void FinnishIt(){
		MainControl.Instance.StrikeCount+=1;
		State melee = new CombatBoFeedBack (i, new Finnish (enemy));
		// Example with four crits: cutting all of them in order gives StrikeCount 4 here, and
		// missing the third gives 2. Fewer than two cuts is a failure that costs 25 life.
		if (MainControl.Instance.StrikeCount < 2) {
			MainControl.Instance.physics.timeScale=0.2f;
			MainControl.Instance.FeedbackText.ShowBad ();
			MainControl.Instance.player.TakeLife (25);
		} 
		
		else if(MainControl.Instance.StrikeCount == 2){
			// Each higher grade wraps one more FinnishA around the final Finnish.
			melee = new CombatBoFeedBack (i, new FinnishA (enemy,new Finnish(null)));
			enemy.transform.parent = null;
			MainControl.Instance.FeedbackText.ShowOk ();

		}
		
		else if(MainControl.Instance.StrikeCount == 3){
			melee = new CombatBoFeedBack (i, new FinnishA (enemy,new FinnishA(enemy,new Finnish(null))));
			enemy.transform.parent = null;
			MainControl.Instance.FeedbackText.ShowGood ();
			this.AddLifePoints(1);
		}else if(MainControl.Instance.StrikeCount == 4){
			// With four crits, i is 3 here and becomes 4, so the feedback state paints none red.
			i++;
			melee = new CombatBoFeedBack (i, new FinnishA (enemy,new FinnishA(enemy,new FinnishA(enemy,new Finnish(null)))));
			enemy.transform.parent = null;
			MainControl.Instance.FeedbackText.ShowPerfect ();
			this.AddLifePoints(2);
		}else{
			MainControl.Instance.FeedbackText.ShowBad();
		}
		// Swaps this state for the feedback state, which later swaps in melee's inner chain.
		MainControl.Instance.Machine.ReplaceLastState (melee);
	}

	/// <summary>
	/// Multiplies the base points by 4 or 2 when the feedback text reports a perfect or good
	/// strike. For example, AddLifePoints(2) with PerfectStrike set adds 8.
	/// </summary>
	private void AddLifePoints(int i){
		if (MainControl.Instance.FeedbackText.PerfectStrike) {
			MainControl.Instance.LifeButton.addPoints (i*4);
		} else if (MainControl.Instance.FeedbackText.GoodStrike) {
			MainControl.Instance.LifeButton.addPoints (i*2);
		} else {
			MainControl.Instance.LifeButton.addPoints (i);
		}
	}

	void ActiveCombateMode(bool value){
		MainControl.Instance.SliceCanvas.gameObject.SetActive (value);
		MainControl.Instance.SliceCanvas.enabled = value;
		MainControl.Instance.ActiveInGameCanvas (!value);
		MainControl.Instance.BoTimer.gameObject.SetActive (value);
	}
}
