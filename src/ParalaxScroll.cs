/*
 * Sets x to its start minus Distance times t, so a larger Distance moves farther for the same t.
 */
using UnityEngine;

public class ParalaxScroll : MonoBehaviour {
	public float Distance;
	Vector3 start;

	void Awake() {
		start = transform.position;
	}

	public void Scroll(float t) {
		Vector3 p = transform.position;
		p.x = start.x - Distance * t;
		transform.position = p;
	}
}
