/*
 * The three styles a level icon uses: normal, locked and score indicator.
 */
using UnityEngine;

public class CustomGUISkin {
	[System.Serializable]
	public class LevelIconSkin {
		public GUIStyle Icon, Locked, Indicator;
	}
}
