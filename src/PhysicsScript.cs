/*
 * Projectile maths. ApplyPhysics scales time by timeScale and returns G·t² + jump·t, and
 * GetJumpForce inverts that for an already-scaled duration: a height of 2 over 0.4 with G -50
 * needs a force of 25.
 */
using UnityEngine;

public class PhysicsScript : MonoBehaviour 
{
    public float GForce = -50;
    public float timeScale = 0.4f;
    [HideInInspector]
    public float DefaultTimeScale = 0.4f;
	// Use this for initialization
	void Start () 
	{
        DefaultTimeScale = timeScale;
	}

	public float ApplyPhysics(float timeStep, float jumpForce)
    {
        float t = timeStep * timeScale;
        return (GForce * t + jumpForce) * t;
    }

    public float GetJumpForce(float desiredHeight, float totalTimeDuration)
    {
        return (desiredHeight - (totalTimeDuration * totalTimeDuration) * GForce)/totalTimeDuration;
    }
}
