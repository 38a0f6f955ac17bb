/*
 * Makes a killed enemy fall off screen, then recycles it. Kill arms both flags, and each physics
 * step adds gravity to the velocity and moves the object. Once it drops below y = -3 it is reset,
 * parked at (6,6) and moved from MainControl's active list back into its pool.
 */
using UnityEngine;

public class EnemyDieScript : MonoBehaviour 
{
	private MainControl Control;
	public bool die;
	private bool finnished = false;
	private Vector2 force = new Vector2(1.4f, 2.4f);
	private float g = -0.42f;
	// Use this for initialization
	void Start () 
	{
		Control = FindObjectOfType<MainControl>();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(die && finnished)
		{
			force += new Vector2(0, g);
			transform.position += new Vector3(force.x * Time.deltaTime, force.y * Time.deltaTime, 0);
			if(transform.position.y < -3f)
				SetEnemyInactive(gameObject);
		}
	}

	public void kill()
	{
		finnished = true;
		die = true;
	}

	private void SetEnemyInactive(GameObject o)
	{
		die = false;
		finnished = false;
		force = new Vector2(1.4f, 2.4f);
		o.SetActive(false);
		o.transform.SetParent(null);
		o.transform.position = new Vector3(6f,6f,0);
        Control.enemyPool.Add(o);
		Control.activeEnemies.Remove(o);
	}
}
