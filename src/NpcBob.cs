/*
 * Bobs its object 0.3 units around its awake position, with a random starting phase per object.
 */
using UnityEngine;

public class NpcBob : MonoBehaviour {
	float phase;
	Vector3 start;

	void Awake() {
		phase = Random.Range(0, Mathf.PI / 2F);
		start = transform.position;
	}

	void Update() {
		transform.position = start + 0.3F * Vector3.up * Mathf.Sin((Time.time / Mathf.PI) + phase);
	}
}
