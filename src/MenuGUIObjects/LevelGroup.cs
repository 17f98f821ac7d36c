/*
 * A chapter of levels with its lock state and art names; it totals scores for display and writes
 * itself back as Group and Level XML elements.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace MenuGUIObjects {
	public class LevelGroup {
		public enum LockStates { unlocked, locked, unpurchased }

		List<LevelData> levels;
		string name, icon, title;

		/// <summary>
		/// New groups start locked until SetLockState changes them.
		/// </summary>
		public LockStates LockState { get; set; } = LockStates.locked;

		public LevelGroup(int levelsPerGroup, string name, string icon, string title) {
			levels = new List<LevelData>(levelsPerGroup);
			this.name = name;
			this.icon = icon;
			this.title = title;
		}

		public void Add(LevelData level) {
			levels.Add(level);
		}

		public LevelData this[int i] {
			get { return levels[i]; }
		}

		public int Count {
			get { return levels.Count; }
		}

		/// <summary>
		/// Same value as Count.
		/// </summary>
		public int Length {
			get { return levels.Count; }
		}

		public void SetLockState(LockStates state) {
			LockState = state;
		}

		/// <summary>
		/// Title and Icon load from Resources by the stored name on every call.
		/// </summary>
		public Texture2D Title() {
			return Resources.Load(title) as Texture2D;
		}

		public Texture2D Icon() {
			return Resources.Load(icon) as Texture2D;
		}

		public int TotalScore {
			get {
				int total = 0;
				// Hidden levels and non-positive scores are skipped: scores 3, 0 and -1 plus a
				// hidden 2 total 3.
				foreach (LevelData l in levels) if (!l.isHidden && l.Score > 0) total += l.Score;
				return total;
			}
		}

		public int MaxScore {
			get {
				int max = 0;
				// Three per visible level, so four levels with one hidden give 9.
				foreach (LevelData l in levels) if (!l.isHidden) max += 3;
				return max;
			}
		}

		public void toXml(ref StringBuilder xml) {
			// Unlocked is written "False", locked "True" and unpurchased "Buy".
			string locked = LockState == LockStates.unlocked ? "False" : LockState == LockStates.locked ? "True" : "Buy";
			// LevelsPerGroup is the actual number of levels, not the capacity given to the
			// constructor.
			xml.AppendFormat("<Group Name=\"{0}\" Icon=\"{1}\" Title=\"{2}\" Locked=\"{3}\" LevelsPerGroup=\"{4}\">\n", Escape(name), Escape(icon), Escape(title), locked, levels.Count);
			foreach (LevelData l in levels) {
				xml.AppendFormat("<Level Name=\"{0}\" Score=\"{1}\" isBoss=\"{2}\" UnlockRequirement=\"{3}\">{4}</Level>\n", Escape(l.Name), l.Score, l.isBoss ? 1 : 0, l.ScoreRequirement, Escape(l.Report));
			}
			xml.Append("</Group>\n");
		}

		static string Escape(string s) {
			// Escapes <, >, &, quotes and apostrophes, so names containing them keep the written
			// XML well-formed.
			return SecurityElement.Escape(s);
		}
	}
}
