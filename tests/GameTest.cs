using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, the example's scene list and the scripts' static state as a new run has it.
public abstract class GameTest {
	// The tests keep their saved preferences apart from a player's own.
	static GameTest() {
		System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.GetTempPath() + "game-tests");
	}

	protected GameTest() {
		Host.Reset();
		Scenes.Register();
		MainMenuGUI.GUIState = MainMenuGUI.GUIStateOptions.Start;
		MainMenuGUI.CurrentLevelGroup = 1;
		SoundController.instance = null;
		State.CurrentLanguage = State.Languages[0];
		State.isRestart = State.isPaused = State.CutScenePlaying = false;
		State.ShowPath = State.audioOn = State.isBeforeStart = true;
		State.TotalScore = 0;
		State.LastPlayerPositions = new List<Vector3>();
		PlayerPrefs.DeleteAll();
	}

	// The main menu, started and run for a frame.
	protected static void Menu() {
		Host.Load(1);
		Host.Frame();
	}

	// A level entered from the menu, as the level icons do it.
	protected static void Play(int group, int index) {
		Menu();
		MainMenuGUI.CurrentLevelGroup = group;
		Host.Load(MainMenuGUI.GetLevelData(group, index).LevelNumber);
		Host.Frame();
	}

	protected static Host.Drawing Drawn(string what) {
		return Host.Drawn.Find(d => d.what == what);
	}

	// Presses and releases the mouse on the middle of what the last frame drew with that text, texture or style.
	protected static void Tap(string what) {
		Press(Drawn(what).rect);
	}

	protected static void Press(Rect r) {
		Host.MouseDown(r.x + r.width / 2, r.y + r.height / 2);
		Host.MouseUp(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected static GameObject Find(string name) {
		return System.Array.Find(Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == name).gameObject;
	}
}
