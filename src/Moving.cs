/*
 * Scrolls the world leftward to show the player advancing. Each fixed step slides every moving
 * object and four parallax textures by a slice of MoveAmount. Once MoveAmount is used up, the
 * state machine's top state is replaced by NextState, or popped when there is none. Objects that
 * scroll past the left bound are recycled to the right at a random height. Recycling advances
 * nextPlatform, bumps BambooCount, may speed the game up, and clears or spawns enemies through the
 * shared pool.
 */
using UnityEngine;

public class Moving : State {
	public float MoveAmount;
	public float MoveTime;
	private float lastVposition;
	private float realVspeed;

	public State NextState;

	public Moving (State nextState){
		MoveAmount = 0.0f;
		NextState = nextState;
	}

	public override void ExecuteEntry(){
		lastVposition = MainControl.Instance.player.transform.position.y;
		MoveAmount = MainControl.Instance.totalMoveAmount;
		MoveTime = MainControl.Instance.totalMoveTime;

		MainControl.Instance.player.anim.SetBool("OnAir",true);
		MainControl.Instance.pathRenderer.enabled = false;
		MainControl.Instance.player.target.enabled = false;
	}

	public override void ExecuteMain (){
		Move ();
		MainControl.Instance.pathRenderer.enabled = false;
		MainControl.Instance.player.target.enabled = false;
		// Dividing by timeScale reports speed as if unslowed, so the animator sees the same value
		// whether or not the game is slowed.
		realVspeed = (MainControl.Instance.player.transform.position.y - lastVposition)/MainControl.Instance.physics.timeScale;
		MainControl.Instance.player.anim.SetFloat("VerticalSpeed",realVspeed);
		lastVposition = MainControl.Instance.player.transform.position.y;
	}

	public override void ExecuteExit(){

	}

	private void Move(){
		// With deltaTime .02, timeScale 1 and MoveTime .5, each step slides .04. A smaller
		// timeScale slows the scroll proportionally.
		float moveAmount2frame = Time.deltaTime * MainControl.Instance.physics.timeScale / MoveTime;
		// When less than one slice remains, the step is clamped to the remainder. The state change
		// happens before that last slide, and the subtraction below then brings MoveAmount to
		// exactly 0.
		if (MoveAmount - moveAmount2frame < 0.0f) {
			moveAmount2frame = MoveAmount;
			if(NextState != null){
				MainControl.Instance.Machine.ReplaceLastState (NextState);
			}
			else{
				MainControl.Instance.Machine.RemoveLastState();
			}
		}
		
		SlideObjects (moveAmount2frame);

		
		MoveAmount -= moveAmount2frame;
	}

	private void SlideObjects(float amount){
		for(int i = 0; i < MainControl.Instance.movingObjects.Length; i++){
			MainControl.Instance.movingObjects [i].transform.position = new Vector3 (MainControl.Instance.movingObjects [i].transform.position.x - amount, MainControl.Instance.movingObjects [i].transform.position.y, 0.0f);
			// An object is recycled once it passes -2 times totalMoveAmount.
			if(MainControl.Instance.movingObjects [i].transform.position.x <= -MainControl.Instance.totalMoveAmount*2.0f){
				ResetBamboo(MainControl.Instance.movingObjects[i]);
			}
		}

		MainControl.Instance.paralaxM1.mainTextureOffset = MainControl.Instance.paralaxM1.mainTextureOffset + new Vector2 (amount*.1f, 0.0f);
		MainControl.Instance.paralaxM2.mainTextureOffset = MainControl.Instance.paralaxM2.mainTextureOffset + new Vector2 (amount*.05f, 0.0f);
		MainControl.Instance.paralaxM3.mainTextureOffset = MainControl.Instance.paralaxM3.mainTextureOffset + new Vector2 (amount*.007f, 0.0f);
		MainControl.Instance.paralaxM4.mainTextureOffset = MainControl.Instance.paralaxM4.mainTextureOffset + new Vector2 (amount*.004f, 0.0f);
	}

	private void ResetBamboo(GameObject obj){
		MainControl.Instance.BambooCount ++;

		// Removing and re-adding moves the object to the end of the list, keeping it in scroll
		// order. The second entry then becomes nextPlatform.
		MainControl.Instance.OrderedmovingObjects.Remove (obj);
		MainControl.Instance.OrderedmovingObjects.Add (obj);

		float posX = obj.transform.position.x;
		float height = Random.Range (MainControl.Instance.minHeight, MainControl.Instance.maxHeight);

		// The jump of 4 times totalMoveAmount places the object to the right of the others, at a
		// random height between minHeight and maxHeight.
		obj.transform.position = new Vector3 (posX + (MainControl.Instance.totalMoveAmount*4.0f), height, 0.0f);

		MainControl.Instance.nextPlatform = MainControl.Instance.OrderedmovingObjects [1];

		Rigidbody2D childRigidBody2D = obj.GetComponentInChildren<Rigidbody2D> ();

		// A Rigidbody2D in the children marks an enemy left on this platform, and that enemy goes
		// back to the pool.
		if(childRigidBody2D != null){
			GameObject o =childRigidBody2D.gameObject;
			SetEnemyInactive (o);
		}

		// The label and the speed-up happen every 25 platforms, offset by 2. For example,
		// BambooCount 23 shows "25" and calls GoFaster. Every other platform gets an empty label.
		if ((MainControl.Instance.BambooCount+2) % 25 == 0) {
			obj.GetComponentInChildren<UnityEngine.UI.Text> ().text = (MainControl.Instance.BambooCount+2).ToString ();
			MainControl.Instance.GoFaster ();
		} else {
			obj.GetComponentInChildren<UnityEngine.UI.Text> ().text = string.Empty;
		}

		// Every enemyInterval-th recycled platform gets an enemy. For example, an interval of 5
		// means counts 5, 10, 15.
		if (MainControl.Instance.BambooCount % MainControl.Instance.enemyInterval == 0) {
			SpawnEnemy(obj);
		}
	}

	private void SpawnEnemy(GameObject o){
		int enemyType = 0;

		if(MainControl.Instance.enemyPool.Count <= 0){
			return;
		}
		// The first pooled enemy is always used, and an empty pool skips the spawn. The enemy is
		// parented to the platform's first child so it scrolls with it.
		GameObject e = MainControl.Instance.enemyPool [enemyType];
		e.SetActive (true);
		e.transform.position = o.transform.GetChild (0).transform.position;
		e.transform.SetParent (o.transform.GetChild(0).transform);
		MainControl.Instance.activeEnemies.Add (e);
		MainControl.Instance.enemyPool.Remove (e);

	}

	public void SetEnemyInactive(GameObject o){
		o.SetActive (false);
		o.transform.SetParent (null);
		o.transform.position = new Vector3 (6.0f, 6.0f, 0.0f);
		MainControl.Instance.enemyPool.Add (o);
		MainControl.Instance.activeEnemies.Remove (o);
	}

}
