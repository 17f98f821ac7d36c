/*
 * Cutscene steps act on their cutscene through Call; ActionListLink holds one step.
 */
using UnityEngine;

[System.Serializable]
public abstract class Action {
	public float time, delay, maxTime;

	public abstract void Call(InGameCutscene cutscene);
}

[System.Serializable]
public class ActionListLink {
	public Action body;
}
