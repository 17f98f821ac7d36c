/*
 * Chooses the frame from game time: at 10 frames per second, time 0.35 gives frame 3, wrapping by
 * count; no frames gives null.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTexture {
	public Texture2D[] Frames;
	public float FramesPerSecond = 10;

	public Texture2D Texture(MonoBehaviour owner) {
		if (Frames == null || Frames.Length == 0) return null;
		return Frames[(int)(Time.time * FramesPerSecond) % Frames.Length];
	}
}
