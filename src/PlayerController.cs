using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {
	public static PlayerController instance;
	public enum Characters { TB }
	public bool Stationary = true;
	public float LaunchPower;
	public Mesh DotMesh, BarMesh;
	public Material DotMaterial, LineMaterial;
	Vector3 start;
	Vector3 pressPoint;
	bool aiming;
	int guideFrame;

	void Awake() {
		instance = this;
		start = transform.position;
		State.DotMesh = DotMesh;
		State.BarMesh = BarMesh;
		State.DotMaterial = DotMaterial;
		State.LineMaterial = LineMaterial;
	}

	void Update() {
		if (!Stationary) {
			State.LastPlayerPositions.Add(transform.position);
			return;
		}
		State.DrawLastPositions(guideFrame++, Matrix4x4.identity);
		// Only a press made once the level has begun can launch, so a drag during the start pan does not.
		if (State.isBeforeStart || State.isPaused) {
			aiming = false;
			return;
		}
		Vector3 point = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0)) {
			pressPoint = point;
			aiming = true;
		}
		if (Input.GetMouseButtonUp(0) && aiming) {
			aiming = false;
			// A click (press and release at the same point) launches nothing.
			if (point != pressPoint) {
				Launch((point - pressPoint) * LaunchPower);
			}
		}
	}

	void Launch(Vector3 velocity) {
		rigidbody.velocity = velocity;
		State.LastLaunchVector = velocity;
		State.lastLaunchAngle = Mathf.Atan2(velocity.y, velocity.x);
		State.LastPlayerPositions = new List<Vector3>();
		Stationary = false;
	}

	// Lost in space: back to the start, keeping the path as the last path.
	void OnBecameInvisible() {
		if (!Stationary) {
			Reset();
		}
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
