/*
 * Slides its object along Direction, 20 left by default, for 1/Speed seconds, then snaps back and
 * sets its menu state; MoveAway(true) starts the slide and false cancels it.
 */
using UnityEngine;

public class MoveOptions : MonoBehaviour {
	public MainMenuGUI.GUIStateOptions GUIState;
	public Vector3 Direction = new Vector3(-20, 0, 0);
	public float Speed = 2;
	Vector3 place;
	float progress = -1;

	void Awake() {
		place = transform.position;
	}

	public void MoveAway(bool away) {
		if (progress >= 0) transform.position = place;
		progress = away ? 0 : -1;
	}

	void Update() {
		if (progress < 0) return;
		progress += Time.deltaTime * Speed;
		if (progress < 1) {
			transform.position = place + Direction * progress;
		} else {
			progress = -1;
			transform.position = place;
			MainMenuGUI.SetGUIState(GUIState);
		}
	}
}
