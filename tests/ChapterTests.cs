/*
 * Drives the main menu through Host, then asserts on MainMenuGUI's static state and the saved
 * "LevelData" preference. Host loads scenes, clicks named objects, presses rectangles the last GUI
 * frame drew and advances simulated time. GameTest resets everything before each test. Progress is
 * therefore set up by writing scores, calling Levels.Save("") and reloading with Menu(). The tests
 * cover chapter browsing, level locks, character choice, saving progress, the opening comic and
 * how levels map to scene indices.
 */
using System;
using System.IO;
using MenuGUIObjects;
using UnityEngine;
using Xunit;
using S = MainMenuGUI.GUIStateOptions;

public class ChapterTests : GameTest {
	/// <summary>
	/// Screen rectangle pressed as the current chapter's icon: on chapter 1, locked in a fresh run,
	/// the press only plays a closing sound, while on chapter 0 it opens the level list.
	/// </summary>
	static readonly Rect Icon = new Rect(362, 180, 300, 300);

	[Fact]
	public void ChaptersChangeAndOpen() {
		Menu();
		Host.Click("PlayButton");
		Host.Run(1);
		Tap("RightArrowButtonStyle");
		Host.Run(3);
		Assert.Equal(1, MainMenuGUI.CurrentLevelGroup);
		Assert.Equal(-2, Find("Stars").transform.position.x, 3);
		Press(Icon);
		Assert.Contains(SoundController.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.EndsWith("Panels Close"));
		Assert.Equal(S.Groups, MainMenuGUI.GUIState);
		// Chapter toggles are found by kind in the last frame's drawings; index 5 is the sixth and
		// last chapter.
		Press(Host.Drawn.FindAll(d => d.kind == "toggle")[5].rect);
		Host.Run(3);
		Assert.Equal(5, MainMenuGUI.CurrentLevelGroup);
		Press(Icon);
		// A rightward swipe from x 300 to 600 in ten 30-pixel moves steps one chapter back, from 5
		// to 4.
		Host.MouseDown(300, 300);
		for (int i = 1; i <= 10; i++) Host.MouseMove(300 + 30 * i, 300);
		Host.MouseUp(600, 300);
		Host.Run(3);
		Assert.Equal(4, MainMenuGUI.CurrentLevelGroup);
		Assert.Equal(-16, Find("Planets").transform.position.x, 3);
		// The arrow changes the chapter at once, with no time run before the check.
		Tap("LeftArrowButtonStyle");
		Assert.Equal(3, MainMenuGUI.CurrentLevelGroup);
		Press(Host.Drawn.FindAll(d => d.kind == "toggle")[0].rect);
		Host.Run(3);
		Press(Icon);
		Assert.Equal(S.Levels, MainMenuGUI.GUIState);
		Tap("BackButton");
		Assert.Equal(S.Groups, MainMenuGUI.GUIState);
		// Chapter 5 is unpurchased in a fresh run, yet after its icon was pressed above and the
		// menu reloads, it reads as unlocked.
		Menu();
		Assert.Equal(LevelGroup.LockStates.unlocked, MainMenuGUI.GetChapterData(5).LockState);
	}

	[Fact]
	public void LevelsLockByScoreOrPreviousLevel() {
		Menu();
		// i / 10 and i % 10 spread i = 0..14 over all ten levels of chapter 0 and the first five
		// of chapter 1, each with three stars, so the total is 15 × 3 = 45.
		for (int i = 0; i < 15; i++) MainMenuGUI.GetLevelData(i / 10, i % 10).Score = 3;
		MainMenuGUI.GetLevelData(4, 0).Score = 3;
		MainMenuGUI.Levels.Save("");
		MainMenuGUI.GUIState = S.Levels;
		MainMenuGUI.CurrentLevelGroup = 1;
		Menu();
		// Chapter 1 holds 25 levels, so five three-star levels give 15 of 75. "2-6" follows the
		// last scored level and is open, and "2-20" needs 45 (checked elsewhere), which the total
		// of 45 meets.
		Assert.NotNull(Drawn("15/75"));
		Assert.NotNull(Drawn("2-6"));
		Assert.NotNull(Drawn("2-20"));
		// 25 buttons less the five scored, "2-6" and "2-20" leaves 18 locked.
		Assert.Equal(18, Host.Drawn.FindAll(d => d.what == "Locked").Count);
		MainMenuGUI.CurrentLevelGroup = 2;
		Host.Frame();
		Assert.Equal(25, Host.Drawn.FindAll(d => d.what == "Locked").Count);
		MainMenuGUI.CurrentLevelGroup = 4;
		Host.Frame();
		// Chapter 4 draws a 0/0 total and neither locked nor level buttons, even though its first
		// level was given a score above.
		Assert.NotNull(Drawn("0/0"));
		Assert.False(Host.Drawn.Exists(d => d.what == "Locked" || d.what == "5-1"));
		MainMenuGUI.CurrentLevelGroup = 1;
		Host.Frame();
		// Tapping a locked level leaves the menu scene loaded.
		Tap("Locked");
		Assert.Equal(1, Application.loadedLevel);
		Tap("2-6");
		Assert.Equal("2-6", Host.Scenes[Application.loadedLevel].name);
	}

	[Fact]
	public void CharacterUnlocksAndIsWorn() {
		Menu();
		// A score of 0 on the chapter 1 boss level shows the second character but not the third.
		MainMenuGUI.GetLevelData(1, 24).Score = 0;
		MainMenuGUI.Levels.Save("");
		MainMenuGUI.GUIState = S.Levels;
		Menu();
		Tap("CharacterSelectButton");
		Host.Frame();
		Assert.NotNull(Drawn("Character0"));
		Assert.Null(Drawn("Character2"));
		// Choosing a character returns to the level list and swaps the shared character material's
		// texture, which the player uses in the next level.
		Tap("Character1");
		Assert.Equal(S.Levels, MainMenuGUI.GUIState);
		Assert.Equal("Ingame1", Scenes.CharacterMaterial.mainTexture.name);
		Play(0, 1);
		Assert.Equal("Ingame1", Find("Player").renderer.sharedMaterial.mainTexture.name);
	}

	[Fact]
	public void ProgressLoadsFromXmlThenFromSave() {
		// Joins every chapter's lock state, title, icon and each level's fields into one string,
		// so any field lost between save and reload shows up as a difference.
		Func<string> dump = () => {
			string s = "";
			for (int g = 0; g < 6; g++) {
				LevelGroup c = MainMenuGUI.GetChapterData(g);
				s += c.LockState + c.Title().name + c.Icon().name;
				for (int i = 0; i < c.Count; i++) {
					LevelData l = c[i];
					s += $"|{l.Name},{l.LevelNumber},{l.Score},{l.isBoss},{l.ScoreRequirement},{l.isHidden},{l.Report}";
				}
			}
			return s;
		};
		// PlayerPrefs were cleared, so this first load comes from the XML file.
		Menu();
		Assert.Equal(LevelGroup.LockStates.unlocked, MainMenuGUI.GetChapterData(0).LockState);
		Assert.Equal(LevelGroup.LockStates.locked, MainMenuGUI.GetChapterData(1).LockState);
		Assert.Equal(LevelGroup.LockStates.unpurchased, MainMenuGUI.GetChapterData(5).LockState);
		Assert.Equal(10, MainMenuGUI.GetChapterData(0).Count);
		Assert.True(MainMenuGUI.GetLevelData(4, 24).isBoss);
		Assert.Equal(45, MainMenuGUI.GetLevelData(1, 19).ScoreRequirement);
		Assert.Equal("6-25", MainMenuGUI.GetLevelData(5, 24).Name);
		MainMenuGUI.GetLevelData(0, 2).Score = 2;
		// The report holds <, & and quotes, so it reloads intact only if the save escapes them.
		MainMenuGUI.GetLevelData(0, 0).Report = "a<b & \"c\"";
		MainMenuGUI.GetChapterData(2).LockState = LevelGroup.LockStates.unlocked;
		MainMenuGUI.Levels.Save("");
		string saved = dump();
		Menu();
		Assert.Equal(saved, dump());
		// The total counts only the single score set above; untouched levels hold -1 (see
		// LevelsFollowTheSceneOrder) and do not lower it.
		Assert.Equal(2, State.TotalScore);
	}

	[Fact]
	public void ComicPansFadesAndLoadsTheFirstLevel() {
		Screen.width = 2048;
		Screen.height = 1200;
		MainMenuGUI.GUIState = S.Levels;
		Menu();
		// The first level goes through scene 2, the comic, which draws no GUI while it plays.
		Tap("1-1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(Host.Drawn);
		AudioSource music = SoundController.instance.MusicTrack;
		Assert.Equal("GB_Audio_Music_Comic1", music.clip.name);
		GUITexture comic = Find("Comic0").GetComponent<GUITexture>();
		// By 3.5 s the comic is mid-pan and by 5 s its inset x is between 1000 and 1024, half of
		// the 2048-pixel width. By 6.5 s the music and image are fading, and by 7.5 s level 1-1 is
		// loaded.
		Host.Run(3.5f);
		Assert.InRange(comic.pixelInset.x, 1, 1000);
		Host.Run(1.5f);
		Assert.InRange(comic.pixelInset.x, 1000, 1024);
		Host.Run(1.5f);
		Assert.InRange(music.volume, .1f, .7f);
		Assert.InRange(comic.color.r, .05f, .45f);
		Host.Run(1);
		Assert.Equal("1-1", Host.Scenes[Application.loadedLevel].name);
		Host.Load(2);
		Host.Frame();
		// Skipping the comic goes straight to scene 3, where the level numbers start.
		Tap("skipStyle");
		Assert.Equal(3, Application.loadedLevel);
		// Builds a save with a seventh chapter: the group count goes from 6 to 7, every attribute
		// value "10" becomes "9", and a one-level group is added before the closing tag.
		string xml = File.ReadAllText(Scenes.LevelsPath).Replace("Groups=\"6\"", "Groups=\"7\"").Replace("\"10\"", "\"9\"")
			.Replace("</Levels>", "<Group Name=\"7\" Icon=\"I\" Title=\"T\" Locked=\"True\" LevelsPerGroup=\"1\"><Level Name=\"7-1\" Score=\"-1\" isBoss=\"0\"/></Group></Levels>");
		PlayerPrefs.SetString("LevelData", xml);
		Menu();
		// With the added chapter current, the comic ends in scene 137 instead of 3.
		MainMenuGUI.CurrentLevelGroup = 6;
		Host.Load(2);
		Host.Frame();
		Assert.Equal(137, Application.loadedLevel);
	}

	[Fact]
	public void LevelsFollowTheSceneOrder() {
		Menu();
		// Scene numbers start at 3, after the intro, menu and comic scenes, and run on through the
		// chapters in order.
		int n = 3;
		for (int g = 0; g < 6; g++) {
			for (int i = 0; i < MainMenuGUI.GetChapterData(g).Count; i++, n++) {
				LevelData l = MainMenuGUI.GetLevelData(g, i);
				Assert.Equal(n, l.LevelNumber);
				Assert.Equal(Host.Scenes[n].name, l.Name);
				// Lookup by scene number gives the same object as lookup by chapter and index.
				Assert.Same(l, MainMenuGUI.GetLevelData(n));
			}
		}
		Assert.Equal(Application.levelCount, n);
		// Index -1 gives the chapter's last level, and a scene number one past the last level
		// wraps to the first.
		Assert.Same(MainMenuGUI.GetLevelData(1, 24), MainMenuGUI.GetLevelData(1, -1));
		Assert.Same(MainMenuGUI.GetLevelData(0, 0), MainMenuGUI.GetLevelData(n));
		Play(2, 3);
		// Moving on from 3-4 records a score of 0 for it and saves it, but leaves 3-5 at -1 and
		// the next chapter locked.
		State.LoadNextLevel();
		Host.Frame();
		Assert.Equal("3-5", Host.Scenes[Application.loadedLevel].name);
		Assert.Equal(0, MainMenuGUI.GetLevelData(2, 3).Score);
		Assert.Equal(-1, MainMenuGUI.GetLevelData(2, 4).Score);
		Assert.Equal(2, MainMenuGUI.CurrentLevelGroup);
		Assert.Equal(LevelGroup.LockStates.locked, MainMenuGUI.GetChapterData(3).LockState);
		Assert.Contains("Name=\"3-4\" Score=\"0\"", PlayerPrefs.GetString("LevelData"));
	}
}
