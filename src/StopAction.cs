/*
 * A cutscene step that stops its cutscene, resetting the camera unless told otherwise.
 */
using UnityEngine;

[System.Serializable]
public class StopAction : Action {
	public bool resetCamera = true;

	public override void Call(InGameCutscene cutscene) {
		cutscene.Stop(resetCamera);
	}
}
