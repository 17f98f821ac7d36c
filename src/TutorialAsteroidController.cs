/*
 * Drops this asteroid down at the player's speed in the tutorial, and gives a life back when it
 * leaves the screen.
 */
using UnityEngine;

public class TutorialAsteroidController : MonoBehaviour 
{

	public float Speed;

	// Use this for initialization
	void Awake () 
	{
		// Any recorded path means the player has launched before, so the asteroid stays still.
		if(State.LastPlayerPositions.Count > 0)
		{
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(PlayerController.instance.rigidbody.velocity.x > 0)
		{
			// Velocity is set only once, because after this y is no longer zero.
			if(rigidbody.velocity.y == 0) 
			{
				float r = Mathf.Asin(PlayerController.instance.rigidbody.velocity.normalized.x/Speed);

				rigidbody.velocity = new Vector3
				{
					x = PlayerController.instance.rigidbody.velocity.x,
					y = -Speed*Mathf.Cos(r)
				};
			}
		}
	}

	void OnBecameInvisible()
	{
		ScoreController.instance.Lives++;
		Destroy(gameObject);
	}
}
