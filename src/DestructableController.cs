/*
 * TriggerActivate spawns one Shrapnel copy here for each listed velocity, then hides this object
 * and turns off its collider without destroying it.
 */
using UnityEngine;

public class DestructableController : MonoBehaviour {
	
	public Transform Shrapnel;
	
	public Vector3[] ShrapnelVelocities;
	
	void TriggerActivate() {
		foreach (Vector3 velocity in ShrapnelVelocities) {
			Transform newShrap = Instantiate(Shrapnel, transform.position, Quaternion.identity) as Transform;
			newShrap.rigidbody.velocity = velocity;
		}
		renderer.enabled = collider.enabled = false;
	}
	
}
