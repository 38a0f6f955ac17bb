using UnityEngine;

public class Standing : State {
	private float currentTimeToJump;
	private float prevMouseY;

	public Standing(){
		prevMouseY = Input.mousePosition.y;
		currentTimeToJump = 0.0f;
	}

	public override void ExecuteEntry(){

		MainControl.Instance.player.anim.SetBool("OnAir",false);
		MainControl.Instance.player.jumpAmount = 10.0f;
		if (MainControl.Instance.PauseBT != null) {
			MainControl.Instance.PauseBT.SetActive (true);
		}
		currentTimeToJump = MainControl.Instance.TimeToJump;
	}
	
	public override void ExecuteMain (){

		MainControl.Instance.player.target.enabled = true;
		if (currentTimeToJump > 0) {
			currentTimeToJump -= Time.deltaTime * MainControl.Instance.physics.timeScale;
		}

		MainControl.Instance.MainTimer.setTime(currentTimeToJump, MainControl.Instance.TimeToJump);

		if (currentTimeToJump < 0) {
			PerformJump ();
		} else {
			if(MainControl.Instance.player.HP <= 0){
				MainControl.Instance.player.anim.SetBool("Dead",true);
				MainControl.Instance.Machine.ReplaceLastState(MainControl.Instance.player.die);
			}
			ProcessPowerUps();
		}
	}

	public override void ExecuteNotFixedMain(){
		if (!MainControl.Instance.InputActive) {
			return;
		}
		ProcessInput ();
	}

	public override void ExecuteExit(){
		MainControl.Instance.player.target.enabled = false;
		MainControl.Instance.pathRenderer.enabled = false;
	}

	private void ProcessInput(){
		if (Input.touchCount > 0)
		{
		    if (Input.GetTouch(0).phase == TouchPhase.Moved)
		    {
				float timeInte = Input.GetTouch(0).deltaTime;
				if(timeInte != 0.0f){
            	    var touchDeltaPosition = Input.GetTouch(0).deltaPosition * (Time.deltaTime/timeInte);
					if(Input.GetTouch(0).position.x > 80.0f){
						MainControl.Instance.player.jumpAmount += touchDeltaPosition.y * MainControl.Instance.dragSpeed;		
					}
					MainControl.Instance.player.jumpAmount = Mathf.Clamp(MainControl.Instance.player.jumpAmount, MainControl.Instance.player.minJumpForce, MainControl.Instance.player.maxJumpForce); 			
				}
			}
		}

		if (Input.touchCount > 0)
		{
		    if (Input.GetTouch(0).phase == TouchPhase.Ended)
		    {
		        if(Input.GetTouch(0).position.x > 80.0f && CollisionWithPlatform() != null){
					PerformJump ();
				}
			}
		}

		#if UNITY_EDITOR
			ProcessMouseInput ();
		#endif
	}

	private void ProcessMouseInput(){
		float mouseYpos = Input.mousePosition.y;
		float deltaMouseY = prevMouseY - mouseYpos;
	
		MainControl.Instance.player.jumpAmount -= deltaMouseY * 0.1f;
		MainControl.Instance.player.jumpAmount = Mathf.Clamp(MainControl.Instance.player.jumpAmount, MainControl.Instance.player.minJumpForce, MainControl.Instance.player.maxJumpForce); 

		if (Input.GetMouseButtonDown (0)) {
			if(CollisionWithPlatform() != null){
				PerformJump ();
			}
		}

		prevMouseY = mouseYpos;
	}

	private void PerformJump(){
		MainControl.Instance.player.PlaySoundJump ();
		Collider2D collider = CollisionWithPlatform ();
		if (collider) {
			MainControl.Instance.IncrementScore ();
			AddUltimatePoints (currentTimeToJump);
			GameObject enemy = CheckForEnemy (collider);
			if (enemy != null){
				if(enemy.layer == 8){
					MainControl.Instance.Machine.AddState (new AproachShurikenCombat(enemy, new CombatShuriken(enemy)));
				} else if(enemy.layer == 9){
					MainControl.Instance.Machine.AddState (new AproachCombat(enemy, new CombatBo(enemy)));
				} else if(enemy.layer == 10){
					MainControl.Instance.Machine.AddState (new AproachCombat(enemy, new CombatKen(enemy)));
				}
			} else {
				float distanToCon = collider.transform.position.y - MainControl.Instance.player.transform.position.y;
				MainControl.Instance.player.jumpAmount = MainControl.Instance.physics.GetJumpForce (distanToCon, MainControl.Instance.totalMoveTime * MainControl.Instance.totalMoveAmount);
				MainControl.Instance.Machine.AddState (MainControl.Instance.player.normalJump);
			}
		} else {
			MainControl.Instance.Machine.ReplaceLastState (MainControl.Instance.player.fallingJump);
		}
	}

	private Collider2D CollisionWithPlatform(){
		Collider2D collider;
		for (int i = 0; i < MainControl.Instance.pathTransform.childCount-1; i++) {
			Vector2 jumpInit = new Vector2 (MainControl.Instance.pathTransform.GetChild (i).transform.position.x, MainControl.Instance.pathTransform.GetChild (i).transform.position.y);
			Vector2 jumpEnd = new Vector2 (MainControl.Instance.pathTransform.GetChild (i + 1).transform.position.x, MainControl.Instance.pathTransform.GetChild (i + 1).transform.position.y);
			collider = Physics2D.Linecast (jumpInit, jumpEnd).collider;
			if (collider) {
				return collider;
			}
		}
		return null;
	}

	private GameObject CheckForEnemy(Collider2D collider){ 
		if (collider.transform.childCount > 0)
		{
			if(collider.tag == "Enemy"){
				return collider.gameObject;
			}
			return collider.transform.GetChild(0).gameObject;
		}
		return null;
	}

	private void ProcessPowerUps(){
		if (MainControl.Instance.PowerButton == null) {
			return;
		}

		if (MainControl.Instance.PowerButton.Active) {
			MainControl.Instance.PowerButton.removePoints(Time.fixedDeltaTime);
			MainControl.Instance.player.FireActive (true);
		} else {
			MainControl.Instance.player.FireActive (false);
		}

		if (MainControl.Instance.SlowButton.Active) {
			if (!MainControl.Instance.isGameSlowed) {
				MainControl.Instance.MainTimer.SetFreezColor ();
			}
			MainControl.Instance.physics.timeScale = 0.2f;
			MainControl.Instance.ShowTimeToJump ();
			MainControl.Instance.SlowButton.removePoints(Time.fixedDeltaTime);
			MainControl.Instance.isGameSlowed = true;
			if (!MainControl.Instance.SlowButton.Active) {
				MainControl.Instance.MainTimer.SetNormalColor ();
				MainControl.Instance.isGameSlowed = false;
			}
		} else {
			MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
			MainControl.Instance.ShowTimeToJump (); 
		}

		if (MainControl.Instance.UltimateButton.Active) {
			MainControl.Instance.UltimateButton.removeAllPoints ();
			MainControl.Instance.UltimateButton.multMaxValueBy(MainControl.Instance.UltimateIncr);
			MainControl.Instance.player.RestoreLife ();
			MainControl.Instance.TimeToJump *= 1.5f;
			MainControl.Instance.TimeToJump = Mathf.Clamp(MainControl.Instance.TimeToJump,0.0f,0.56f);
			if(MainControl.Instance.TimeToJump > 0.41){
				MainControl.Instance.timeInfluence = .74f;
			} else if(MainControl.Instance.TimeToJump > 0.32){
				MainControl.Instance.timeInfluence = .78f;
			} else if(MainControl.Instance.TimeToJump > 0.26){
				MainControl.Instance.timeInfluence = .82f;
			} else if(MainControl.Instance.TimeToJump > 0.22){
				MainControl.Instance.timeInfluence = .86f;
			} else{
				MainControl.Instance.timeInfluence = .9f;
			}
		}		
	}

	private void AddUltimatePoints(float currentTimeToJump){
		if (MainControl.Instance.UltimateButton == null) {
			return;
		}
		float percentage = Mathf.Clamp (currentTimeToJump, 0.0f, currentTimeToJump) / MainControl.Instance.TimeToJump;
		MainControl.Instance.UltimateButton.addPoints ( Mathf.FloorToInt( percentage * 10.0f));
	}
}
