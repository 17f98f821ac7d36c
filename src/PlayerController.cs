using UnityEngine;

public class PlayerController : MonoBehaviour {
	public static PlayerController instance;
	public enum Characters { TB }
	public bool Stationary = true;
	Vector3 start;

	void Awake() {
		instance = this;
		start = transform.position;
	}

	public bool IsAtStart() {
		return transform.position == start;
	}

	public void StopTrail() {
		GetComponent<TrailRenderer>().enabled = false;
	}

	public void Reset() {
		transform.position = start;
		rigidbody.velocity = Vector3.zero;
		Stationary = true;
		enabled = true;
		collider.enabled = true;
		transform.Find("PlayerCollider").collider.enabled = true;
		GetComponent<TrailRenderer>().enabled = true;
	}

	public void Win() {
		State.LoadNextLevel();
	}
}
