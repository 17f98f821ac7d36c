/*
 * Holds the level's score settings; the latest awake instance is static, and ShowBossHealth
 * activates the boss bar.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {
	public static ScoreController instance;
	public int Score, Points, Lives;
	public bool isBoss;
	public GameObject BossHealth;

	void Awake() {
		instance = this;
	}

	public void ShowBossHealth() {
		BossHealth.active = true;
	}
}
