/*
 * Exercises the intro scene and the main menu's screens: start buttons, language choice, options
 * toggles, deleting progress, credits, media links, the shop and the persistent sound controller.
 * Quitting, opened addresses and purchases only show as Host.Log entries, so those checks count
 * log lines. Options opens the options screen and waits for its slide to finish before a test goes
 * on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using S = MainMenuGUI.GUIStateOptions;

public class MenuTests : GameTest {
	/// <summary>
	/// Loop plays on the start screen and M02 on the screens opened from it, as
	/// StartButtonsSlideAwayBackReturnsAndQuit checks.
	/// </summary>
	const string Loop = "GB_Audio_Music_Frontend Music Loop", M02 = "GB_Audio_Music_Frontend Music 02";

	/// <summary>
	/// The name of the texture on an object's material, showing which on or off texture a toggle
	/// button shows.
	/// </summary>
	static string Tex(string name) {
		return Find(name).renderer.material.mainTexture.name;
	}

	static void Options() {
		Menu();
		Host.Click("OptionsButton");
		Host.Run(1);
	}

	[Fact]
	public void IntroFadesImagesInTurnThenLoadsTheMenu() {
		// LANG chooses the first language, so it is set for the intro and restored in finally,
		// keeping other tests unaffected.
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "de_DE");
		try {
			Host.Load(0);
			Host.Run(.1f);
			GUITexture t = Find("IntroVideo").GetComponent<GUITexture>();
			// de_DE gives language index 2. A saved "Language" preference, 4 further down, takes
			// precedence over LANG.
			Assert.Equal(2, State.CurrentLanguage.index);
			Assert.Equal("Intro0", t.texture.name);
			// The first image is fading in at 0.1 s and fully shown at 1.1 s. The second is fading
			// in at 2.2 s, and by 4.7 s the menu scene is loaded.
			Assert.InRange(t.color.a, .1f, .9f);
			Host.Run(1);
			Assert.Equal(1, t.color.a);
			Host.Run(1.1f);
			Assert.Equal("Intro1", t.texture.name);
			Assert.InRange(t.color.a, .1f, .9f);
			Host.Run(2.5f);
			Assert.Equal(1, Application.loadedLevel);
			PlayerPrefs.SetInt("Language", 4);
			Host.Load(0);
			Host.Frame();
			Assert.Equal(4, State.CurrentLanguage.index);
		} finally {
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void StartButtonsSlideAwayBackReturnsAndQuit() {
		Menu();
		string[] names = { "PlayButton", "OptionsButton", "MediaButton", "ShopButton" };
		S[] states = { S.Groups, S.Options, S.Media, S.Purhcase };
		for (int i = 0; i < 4; i++) {
			// Each click switches to M02 at once and slides the button left within 0.2 s. The
			// state stays Start until the slide ends, then changes by 0.7 s.
			Host.Click(names[i]);
			Assert.Equal(M02, SoundController.instance.MusicTrack.clip.name);
			Host.Run(.2f);
			Assert.True(Find(names[i]).transform.position.x < 3);
			Assert.Equal(S.Start, MainMenuGUI.GUIState);
			Host.Run(.5f);
			Assert.Equal(states[i], MainMenuGUI.GUIState);
			// The chapter screen is left with escape and the others with their back button. Either
			// way the start screen and Loop music return within 1 s.
			if (i == 0) {
				Assert.NotNull(Drawn("Chapter1Title"));
				Host.Key("escape");
			} else {
				Host.Click("BackButton");
			}
			Host.Run(1);
			Assert.Equal(S.Start, MainMenuGUI.GUIState);
			Assert.Equal(Loop, SoundController.instance.MusicTrack.clip.name);
		}
		// The exit button, the Quit text and escape on the start screen each log one quit, so
		// three in all.
		Host.Click("ExitButton");
		Tap("Quit");
		Host.Key("escape");
		Assert.Equal(3, Host.Log.Count(l => l == "quit"));
	}

	[Fact]
	public void LanguageButtonSetsSavesAndTextsFollow() {
		Menu();
		Tap("FlagEnglish");
		Assert.Equal(S.LanguageSelect, MainMenuGUI.GUIState);
		// Greman is the name as the buttons and flags have it; choosing it saves index 2 and
		// returns to Start.
		Host.Click("GremanButton");
		Host.Run(1);
		Assert.Equal(S.Start, MainMenuGUI.GUIState);
		Assert.Equal(2, PlayerPrefs.GetInt("Language"));
		Assert.NotNull(Drawn("FlagGreman"));
		Host.Click("PlayButton");
		Host.Run(1);
		// Chapter subtitles, the delete prompt, character choice and credits all draw the chosen
		// language's text.
		Assert.Equal("Deutsch 1", Find("ChapterSubtitle").GetComponent<TextMesh>().text);
		MainMenuGUI.GUIState = S.Delete;
		Menu();
		Assert.NotNull(Drawn("Delete all progress? (Greman)"));
		MainMenuGUI.GUIState = S.CharacterSelect;
		Menu();
		Assert.NotNull(Drawn("Choose your character (Greman)"));
		MainMenuGUI.GUIState = S.Credits;
		Menu();
		Assert.Equal("Credits (Greman)", Find("Credits").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void OptionTogglesSaveAndSwapTextures() {
		Options();
		// Sound off stops the music and guide off hides the path. Both save 0, and each button
		// switches to its Off texture.
		Host.Click("SfxButton");
		Host.Click("GuideButton");
		Host.Frame();
		Assert.False(SoundController.instance.MusicTrack.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("AudioOn", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowPath", 1));
		Assert.Equal("SfxButtonOff", Tex("SfxButton"));
		Assert.Equal("GuideButtonOff", Tex("GuideButton"));
		Host.Click("SfxButton");
		Host.Frame();
		Assert.True(SoundController.instance.MusicTrack.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("AudioOn"));
		Assert.Equal("SfxButton", Tex("SfxButton"));
		// ShowPath is set true only in memory, and reopening options reads the saved 0 back.
		State.ShowPath = true;
		MainMenuGUI.GUIState = S.Options;
		Menu();
		Assert.False(State.ShowPath);
		Assert.Equal("GuideButtonOff", Tex("GuideButton"));
	}

	[Fact]
	public void DeleteYesWipesProgressNoReturns() {
		Options();
		MainMenuGUI.GetLevelData(0, 0).Score = 3;
		MainMenuGUI.Levels.Save("");
		AchivementsHandler.instance.UnlockAchivement("Badger of Honour");
		Host.Click("DeleteButton");
		// No goes back to Options. Yes resets scores to -1, removes achievement keys and shows a
		// message until Back is tapped.
		Tap("NoButton");
		Assert.Equal(S.Options, MainMenuGUI.GUIState);
		Host.Click("DeleteButton");
		Tap("YesButton");
		Host.Frame();
		Assert.NotNull(Drawn("Save Data Deleted!"));
		Assert.Equal(-1, MainMenuGUI.GetLevelData(0, 0).Score);
		Assert.False(PlayerPrefs.HasKey("Badger of Honour"));
		Tap("BackButton");
		Assert.Equal(S.Options, MainMenuGUI.GUIState);
	}

	[Fact]
	public void CreditsScrollOutThenReturnToOptions() {
		Options();
		// Opening the credits keeps Loop playing. The text scrolls up, and after 7 s it is hidden
		// and Options returns.
		Host.Click("CreditsButton");
		Assert.Equal(Loop, SoundController.instance.MusicTrack.clip.name);
		GameObject c = Find("Credits");
		Assert.Equal("Credits (English)", c.GetComponent<TextMesh>().text);
		Host.Run(4);
		Assert.True(c.transform.position.y > 1);
		Assert.Equal(S.Credits, MainMenuGUI.GUIState);
		Host.Run(3);
		Assert.Equal(S.Options, MainMenuGUI.GUIState);
		Assert.False(c.active);
		Host.Click("CreditsButton");
		// Back ends the credits early, hides them and brings back M02.
		Tap("BackButton");
		Host.Frame();
		Assert.Equal(S.Options, MainMenuGUI.GUIState);
		Assert.False(c.active);
		Assert.Equal(M02, SoundController.instance.MusicTrack.clip.name);
	}

	[Fact]
	public void MediaLinksOpenTheirAddresses() {
		Menu();
		Host.Click("MediaButton");
		Host.Run(1);
		foreach (string b in new[] { "Achivements", "Facebook", "MoreApps", "Twitter" }) {
			Host.Click(b + "Button");
		}
		// Each of the four buttons opens its own http address.
		Assert.Equal(4, Host.Log.Where(l => l.StartsWith("url http")).Distinct().Count());
	}

	[Fact]
	public void SoundPlaysOnceControlsTheTrackAndPersists() {
		Menu();
		SoundController s = SoundController.instance;
		AudioSource m = s.MusicTrack;
		string trigger = "GB_Audio_Sound Effects_Trigger";
		// PlayClip gives the index of the source it used, 3 here, and -1 for an unknown clip.
		// Replaying a clip that is already playing does not add a second non-looping source.
		Assert.Equal(3, s.PlayClip(trigger));
		s.PlayClip(trigger);
		Assert.Equal(-1, s.PlayClip("none"));
		Assert.Single(s.GetComponents<AudioSource>(), a => a.isPlaying && !a.loop);
		string press = "GB_Audio_Sound Effects_Button Press";
		// After the trigger sound stops, the press sound played twice still leaves a single
		// non-looping source.
		s.PlayClip(press);
		s.StopClip(trigger);
		s.PlayClip(press);
		Assert.Single(s.GetComponents<AudioSource>(), a => a.isPlaying && !a.loop);
		s.StopClip(press);
		Assert.DoesNotContain(s.GetComponents<AudioSource>(), a => a.isPlaying && !a.loop);
		Host.Run(1);
		float t = m.time;
		// Pausing keeps the track's time. PlayTrack of the same clip while paused resumes from
		// there, but after StopTrack, or with another clip, it starts at 0.
		s.TogglePauseTrack();
		Host.Run(1);
		Assert.False(m.isPlaying);
		Assert.Equal(t, m.time);
		s.TogglePauseTrack();
		Assert.True(m.isPlaying);
		s.PlayTrack("GB_Audio_Music_Comic1");
		Assert.Equal("GB_Audio_Music_Comic1", m.clip.name);
		Assert.True(m.isPlaying);
		Host.Run(1);
		t = m.time;
		s.TogglePauseTrack();
		s.PlayTrack("GB_Audio_Music_Comic1");
		Assert.Equal(t, m.time);
		s.StopTrack();
		s.PlayTrack("GB_Audio_Music_Comic1");
		Assert.Equal(0, m.time);
		Host.Run(1);
		s.TogglePauseTrack();
		s.PlayTrack(M02);
		Assert.Equal(0, m.time);
		// Volume 0.3 set in the menu reads 0.8 once a level is loaded. The same controller is kept
		// across the load, and only one exists after returning.
		s.MusicVolume(.3f);
		Play(0, 0);
		Assert.Same(s, SoundController.instance);
		Assert.Equal(.8f, m.volume);
		Menu();
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SoundController)));
		// A new controller reads the saved AudioOn of 0, so no music plays and audioOn is false.
		SoundController.instance = null;
		PlayerPrefs.SetInt("AudioOn", 0);
		Menu();
		Assert.False(SoundController.instance.MusicTrack.isPlaying);
		Assert.False(State.audioOn);
	}

	[Fact]
	public void BuyButtonBuysEachProductUnpaid() {
		Menu();
		Host.Click("ShopButton");
		Host.Run(1);
		// One click logs two purchases, yet chapter 5 stays unpurchased. With the BuyButton
		// component disabled, a click logs nothing more.
		Host.Click("BuyButton");
		Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Purchase of")));
		Assert.Equal(MenuGUIObjects.LevelGroup.LockStates.unpurchased, MainMenuGUI.GetChapterData(5).LockState);
		Find("BuyButton").GetComponent<BuyButton>().enabled = false;
		Host.Click("BuyButton");
		Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Purchase of")));
	}
}
