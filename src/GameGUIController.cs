/*
 * Each GameGUIController that wakes becomes the static instance, replacing any earlier one.
 */
using UnityEngine;

public class GameGUIController : MonoBehaviour {
	public static GameGUIController instance;

	void Awake() {
		instance = this;
	}
}
