/*
 * Places a shuriken at a random point in the spawn box and launches it toward a random point in
 * the target box, at a speed tied to the game's time scale. On a deflection it flips the
 * shuriken's vertical velocity and counts the strike.
 */
using UnityEngine;

public class ShurikenScript : MonoBehaviour 
{
	public BoxCollider2D SpawnBox;
	public BoxCollider2D TargetBox;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void SetRandomPosition()
	{
		transform.position = new Vector3(Random.Range(SpawnBox.transform.position.x - SpawnBox.size.x * 0.5f,SpawnBox.transform.position.x + SpawnBox.size.x * 0.5f),Random.Range(SpawnBox.transform.position.y - SpawnBox.size.y * 0.5f,SpawnBox.transform.position.y + SpawnBox.size.y * 0.5f), 0);
	}

	public void SetRandomDirection()
	{
		if(MainControl.Instance.isGameSlowed)
		{
			MainControl.Instance.physics.timeScale = 0.2f;
		}
		else
		{
			MainControl.Instance.physics.timeScale = MainControl.Instance.physics.DefaultTimeScale;
		}
		// The aim starts from the current position, so SetRandomPosition should run first.
		Vector3 target = new Vector3(Random.Range(TargetBox.transform.position.x - TargetBox.size.x * 0.5f,TargetBox.transform.position.x + TargetBox.size.x * 0.5f),Random.Range(TargetBox.transform.position.y - TargetBox.size.y * 0.5f,TargetBox.transform.position.y + TargetBox.size.y * 0.5f), 0);

		target-=transform.position;

        // timeScale is set above before this line so it feeds the speed. For example, 0.2 ×
        // ShurikenSpeed 10 / TimeToJump 1 gives 2 before clamping.
        float speed = MainControl.Instance.physics.timeScale * MainControl.Instance.ShurikenSpeed / MainControl.Instance.TimeToJump;
        speed = Mathf.Clamp(speed, MainControl.Instance.minShurikenSpeed, MainControl.Instance.maxShurikenSpeed);

		rigidbody2D.velocity = target.normalized *speed;
		rigidbody2D.angularVelocity = 100*speed;
	}

	public void ReflectShuriken()
	{
		MainControl.Instance.StrikeCount++;
		rigidbody2D.velocity = new Vector3(rigidbody2D.velocity.x,-rigidbody2D.velocity.y,0);
	}
}
