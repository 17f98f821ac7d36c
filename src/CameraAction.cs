/*
 * Moves the main camera linearly from its place at the first call to Position and Size over
 * maxTime after the step's start; a maxTime of zero jumps at once.
 */
using UnityEngine;

[System.Serializable]
public class CameraAction : Action {
	public Vector3 Position;
	public float Size;
	bool started;
	Vector3 fromPosition;
	float fromSize;

	public override void Call(InGameCutscene cutscene) {
		Camera cam = Camera.mainCamera;
		if (!started) {
			started = true;
			fromPosition = cam.transform.position;
			fromSize = cam.orthographicSize;
		}
		// With maxTime 2, one second after the start t is 0.5, halfway between the two positions.
		float t = maxTime > 0 ? (cutscene.time - time) / maxTime : 1;
		if (t > 1) t = 1;
		else if (t < 0) t = 0;
		cam.transform.position = Vector3.Lerp(fromPosition, Position, t);
		cam.orthographicSize = fromSize + (Size - fromSize) * t;
	}
}
