/*
 * Immediate-mode helpers: Radio draws equal toggles across the area and returns a newly clicked
 * index, or the old selection; LevelIcon draws a level button, nameless and unclickable when
 * locked, with three score toggles below, as many set as the score.
 */
using UnityEngine;
using MenuGUIObjects;

public static class CustomGUI {
	public static int Radio(Rect area, int count, int selected, GUIStyle style) {
		int clicked = selected;
		float w = area.width / count;
		for (int i = 0; i < count; i++) {
			if (GUI.Toggle(new Rect(area.x + w * i, area.y, w, area.height), i == selected, string.Empty, style) && i != selected) clicked = i;
		}
		return clicked;
	}

	public static bool LevelIcon(Rect area, LevelData level, bool locked, CustomGUISkin.LevelIconSkin skin) {
		bool clicked = GUI.Button(area, locked ? string.Empty : level.Name, locked ? skin.Locked : skin.Icon) && !locked;
		float w = area.width / 3;
		for (int k = 0; k < 3; k++) {
			GUI.Toggle(new Rect(area.x + w * k, area.y + area.height * .75f, w, area.height * .3f), k < level.Score, string.Empty, skin.Indicator);
		}
		return clicked;
	}
}
