/*
 * Keeps achievement progress as integers in PlayerPrefs: increments add to the stored count from
 * 0, unlocks store 1, and each change is saved at once.
 */
using UnityEngine;

public class AchivementsHandler {
	public static AchivementsHandler instance = new AchivementsHandler();

	public void IncrementAchievement(string name, int amount, bool incremental) {
		PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + amount);
		PlayerPrefs.Save();
	}

	public void UnlockAchivement(string name) {
		PlayerPrefs.SetInt(name, 1);
		PlayerPrefs.Save();
	}
}
