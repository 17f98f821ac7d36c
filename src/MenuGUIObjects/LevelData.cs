/*
 * One level's menu data; score and unlock requirement arrive as text and go through int.Parse, so
 * text that is not a whole number throws.
 */
using UnityEngine;

namespace MenuGUIObjects {
	public class LevelData {
		public string Name, Report;
		public int LevelNumber, Score, ScoreRequirement;
		public bool isBoss, isHidden;

		public LevelData(string name, int levelNumber, string score, string report, bool isBoss, string unlockRequirement, bool isHidden) {
			Name = name;
			LevelNumber = levelNumber;
			Score = int.Parse(score);
			Report = report;
			this.isBoss = isBoss;
			ScoreRequirement = int.Parse(unlockRequirement);
			this.isHidden = isHidden;
		}
	}
}
