/*
 * Runs the main menu as a state machine keyed by the static GUIState: Update handles escape, the
 * bobbing badger and drag-scrolling between level groups, and OnGUI draws the buttons for the
 * current state. SetGUIState is the single place that switches state, toggling cameras, dimming
 * and the chapter subtitle. Level progress is read into the static Levels document and MyLevels
 * groups by LoadLevelData, either from the LevelsXml template or from stored data. Awake must run
 * first because SetGUIState reaches the scene through instance, and Start must load level data
 * before any GetLevelData call.
 */
using UnityEngine;
using MenuGUIObjects;

public class MainMenuGUI : MonoBehaviour {
	//set the number of Groups in the editor
	public int NumberOfGroups;
	//set the template for the xml file that has all of our level information
	public TextAsset LevelsXml;
	//fonts
	public GUISkin skin;
	public Font SmallFont;
	public Font NormalFont;
	public Font LargeFont;
	public float ScrollDamping;
	//object to customize level select icons
	public CustomGUISkin.LevelIconSkin IconSkin;
	//fading objects
	public Transform Title;
	public Transform Badger;
	public Transform Buttons;
	//animated background texture
	public Texture2D Menu;
	//options menu custom background textures
	public Texture2D OptionsShutterTop;
	public Texture2D OptionsShutterBottom;

	public AnimatedTexture EnergyCore;

	public Material CharacterMaterial;
	//charcters the player can select at the start, set their unlocked requirement, placeholder texture
	[System.Serializable]
	public class CharacterSelectData {
		/// <summary>
		/// Name is a texture drawn under the character, not a text field.
		/// </summary>
		[SerializeField] public Texture2D CharacterTexture, LockedTexture, IngameTexture, Name;

		[SerializeField] public bool Unlocked;

		[SerializeField] public PlayerController.Characters character;

		[SerializeField] public string Voice;
		
		/// <summary>
		/// Passed through MiscMethods.ScreenPercentageToPixels before drawing, so it is not stored
		/// in pixels.
		/// </summary>
		[SerializeField] public Rect UnlockedScreenPos;
	}
	
	/// <summary>
	/// Indexed by the integer value of PlayerController.Characters: selection stores (Characters)i
	/// and SetCharacter reads Characters[(int)State.Character].
	/// </summary>
	public CharacterSelectData[] Characters;

	public Texture2D lockedCharacterTexture;

	//references to the modified cameras
	public Camera StartCamera, OptionsCamera, MediaCamera, LanguageCamera;

	//chapter subtitle text
	public TextMesh ChapterSubtitle;
	/// <summary>
	/// Each of these arrays is indexed by CurrentLevelGroup in SetSubtitleText, so the group index
	/// must stay below their length.
	/// </summary>
	public Vector2[] ChapterSubtitleTextPositions = new Vector2[7];
	public string[] FrenchChapterSubtitles = new string[7];
	public string[] GermanChapterSubtitles = new string[7];
	public string[] SpanishChapterSubtitles = new string[7];
	public string[] ItalianChapterSubtitles = new string[7];
	public string[] PortugueseChapterSubtitles = new string[7];
	public string[] RussianChapterSubtitles = new string[7];
	public string[] ChineseChapterSubtitles = new string[7];
	public string[] KoreanChapterSubtitles = new string[7];
	public string[] JapaneseChapterSubtitles = new string[7];
	//enumeration for the states the main menu gui can be in
	public enum GUIStateOptions {
		Start, Options, Groups, Levels, Credits, Delete, Deleted, Purhcase, Media, CharacterSelect, LanguageSelect
	}
	//texts
	public string[] DeleteText = new string[9];
	public string[] CharacterSelectText = new string[9];

	/// <summary>
	/// Static, so the value survives a scene reload and Start resumes the menu in whatever state
	/// was last set.
	/// </summary>
	public static GUIStateOptions GUIState = GUIStateOptions.Start;
	//textures
	public Texture2D QuitButton;
	public Texture2D[] LanguageOptionsButtons = new Texture2D[9];
	//string for the text to be displayed when showing a level
	string LevelDetails;

	/// <summary>
	/// Seconds the mouse has been held in the Groups screen; movement only scrolls after 0.2 s, so
	/// a quick tap on an icon does not drag the strip.
	/// </summary>
	float DragDelay = 0f;

	GUISkin DefaultSkin;

	/// <summary>
	/// Per-frame horizontal drag in pixels; lastMomentum keeps the previous frame's value so the
	/// release can tell a flick from a still hold.
	/// </summary>
	float Momentum = 0f;
	float lastMomentum = 0f;

	public static CustomXml.XmlDocument Levels = new CustomXml.XmlDocument();

	//store data for each group
	static LevelGroup[] MyLevels;
	//indicates which group is currently active
	public static int CurrentLevelGroup = 1;

	/// <summary>
	/// TotalScore sums completed scores of non-hidden levels across all groups; MaxScore adds 3 per
	/// non-hidden level.
	/// </summary>
	int TotalScore = 0;
	int MaxScore = 0;

	public GUIStyle LeftArrowButtonStyle;
	public GUIStyle RightArrowButtonStyle;
	public GUIStyle UpArrowButtonStyle;
	public GUIStyle DownArrowButtonStyle;

	public GUIStyle IndicatorStyle;

	public GUIStyle FacebookButton;
	public GUIStyle TwitterButton;
	public GUIStyle WIButton;
	public GUIStyle YesButton, NoButton;

	public GUIStyle MusicButton;
	public GUIStyle GuideButton;
	public GUIStyle InfoButton;
	public GUIStyle DeleteButton;
	public GUIStyle ComicButton;

	public GUIStyle SigninButton;
	public GUIStyle BuyLockButton;

	public GUIStyle BackButton;
	public GUIStyle CharacterSelectButton;

	public GUIStyle creditsStyle;
	
	bool showArrows = true;

	public static IncrementingNumber creditsPos = new IncrementingNumber(Screen.height, Screen.height * 3/2, -Screen.height * 2, -1);
	bool gotoCredits = false;

	public ParalaxScroll[] Layers;
	
	int levelsDrawOffset;
	/// <summary>
	/// Group i is drawn at LevelsDrawOffset + i * Screen.width, so group g is at rest when the
	/// offset is -g * Screen.width; the setter shows the subtitle only at such exact multiples and
	/// hides it mid-scroll, e.g. with width 1024, -2048 shows it and -2000 hides it.
	/// </summary>
	int LevelsDrawOffset {
		get {
			return(levelsDrawOffset);
		}
		set {
			levelsDrawOffset = value;
			if(levelsDrawOffset % Screen.width == 0) {
				SetSubtitleText();
			} else {
				ChapterSubtitle.active = false;
			}
		}
	}
	public Texture2D CharacterSelectTitle;

	private float csTime = 0f;
	
	/// <summary>
	/// A missing SoundController surfaces as a NullReferenceException, which is logged rather than
	/// thrown.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		try {
			SoundController.instance.StopAllClips();
		} catch (System.NullReferenceException e) { 
			Debug.Log(e.Message);
		}
	}

	public static MainMenuGUI instance;
	/// <summary>
	/// instance must be set here before Start or any SetGUIState call. The "Charcter" key spelling
	/// must match the one written in SetCharacter.
	/// </summary>
	void Awake() {
		instance = this;

		State.Character = (PlayerController.Characters)PlayerPrefs.GetInt("Charcter", 0);
		SetCharacter();
		
		State.showPath = PlayerPrefs.GetInt("ShowPath", 1) == 1;
		State.musicOn = PlayerPrefs.GetInt("MusicOn", 1) == 1;
		// With no stored skip time, a fixed early date is formatted and parsed back with the same
		// culture.
		State.LastSkipTime = System.DateTime.Parse(PlayerPrefs.GetString("LastSkip", new System.DateTime(1970, 1, 1).ToString()));
		skin.font = NormalFont;
	}

	/// <summary>
	/// Picks the looping menu track for Start and Credits, and the second track for any other state
	/// the menu resumes in.
	/// </summary>
	void Start() {
		if(GUIState == GUIStateOptions.Start ||
			GUIState == GUIStateOptions.Credits) {
			SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music Loop", true, .8f);
		} else {
			SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, .8f);
		}

		Layers = FindObjectsOfType(typeof(ParalaxScroll)) as ParalaxScroll[];

		// Uses stored data when the "LevelData" key exists; otherwise resets from the template,
		// which also writes that key.
		if(PlayerPrefs.HasKey("LevelData")) {
			LoadLevelData(false);
		} else {
			LoadLevelData(true);
		}

		State.NumberOfGroups = NumberOfGroups;
		// Places the strip exactly on the current group, so there is no snap animation on entry.
		LevelsDrawOffset = -Screen.width * CurrentLevelGroup;

		// A score above -1 on level index 24 of groups 1 to 5 unlocks characters 1 to 5; this
		// assumes each of those groups holds at least 25 levels.
		if(GetLevelData(1, 24).Score > -1)
			Characters[1].Unlocked = true;
		if(GetLevelData(2, 24).Score > -1)
			Characters[2].Unlocked = true;
		if(GetLevelData(3, 24).Score > -1)
			Characters[3].Unlocked = true;
		if(GetLevelData(4, 24).Score > -1)
			Characters[4].Unlocked = true;
		if(GetLevelData(5, 24).Score > -1)
			Characters[5].Unlocked = true;

		SetGUIState(GUIState);
	}

	/// <summary>
	/// On resume only, the session timer and level count restart.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
		} else {
			State.SessionStartTime = Time.realtimeSinceStartup;
			State.SessionLevelsPlayed = 0f;
		}
	}

	void Update() {
		Title.renderer.enabled = GUIState == GUIStateOptions.Start;
		Buttons.active = GUIState == GUIStateOptions.Start;

		// Escape quits from Start and steps back one screen from the listed states; other states
		// ignore it.
		if(Input.GetKeyDown("escape")) {
			switch(GUIState) {
			case GUIStateOptions.Start:
				Application.Quit();
				break;
			case GUIStateOptions.Groups:
				SetGUIState(GUIStateOptions.Start);
				break;
			case GUIStateOptions.Credits:
				SetGUIState(GUIStateOptions.Options);
				break;
			case GUIStateOptions.Delete:
				SetGUIState(GUIStateOptions.Options);
				break;
			case GUIStateOptions.Deleted:
				SetGUIState(GUIStateOptions.Options);
				break;
			case GUIStateOptions.Levels:
				Badger.active = true;
				SetGUIState(GUIStateOptions.Groups);
				break;
			}
		}
		
		Vector3 p = Badger.transform.position;
		// Sine ranges from -1 to 1, so the badger bobs between y = -0.33 and y = 0.99.
		p.y = .66f * (Mathf.Sin(1.5f * Time.time / Mathf.PI) + .5f);
		Badger.transform.position = p;
		
		if(GUIState == GUIStateOptions.Groups) {
			if(Input.GetMouseButtonDown(0)) {
				DragDelay = 0f;
				Momentum = 0f;
			}
			
			// After the 0.2 s delay, mouse X is scaled by 20 and floored, e.g. 0.37 gives 7 px and
			// -0.37 gives -8 px.
			if(Input.GetMouseButton(0)) {
				if(DragDelay < .2f) {
					DragDelay += Time.deltaTime;
				} else {
					lastMomentum = Momentum;
					Momentum = Mathf.Floor(Input.GetAxis("Mouse X") * 20f);
					LevelsDrawOffset += (int)Momentum;
				}
			} else if(Input.GetMouseButtonUp(0) && DragDelay >= .2f) {
				// A moving release pages one group against the drag direction (dragging right
				// gives positive momentum and goes back a group); a still release picks the
				// nearest group, e.g. offset -1500 with width 1024 rounds -1.46 to give group 1.
				if(Mathf.Abs(lastMomentum) > 0f) {
					CurrentLevelGroup -= (int)Mathf.Sign(lastMomentum);
				} else {
					CurrentLevelGroup = -Mathf.RoundToInt(1f * LevelsDrawOffset / (Screen.width));
				}
			} else {
				// Each frame moves 10% of the remaining distance, rounded away from zero so the
				// last step is at least 1 px and lands exactly; e.g. group 1, width 1024, offset
				// -1000 gives 2.4, ceiled to 3, offset -1003.
				float snapStep = .1f * (CurrentLevelGroup * Screen.width + LevelsDrawOffset);
				if(snapStep > 0) {
					LevelsDrawOffset -= Mathf.CeilToInt(snapStep);
				} else if (snapStep < 0) {
					LevelsDrawOffset -= Mathf.FloorToInt(snapStep);
				}
			}
			// Clamps to the first and last groups and kills momentum so a flick cannot run past
			// the ends.
			if(LevelsDrawOffset < -(NumberOfGroups - 1) * Screen.width) {
				LevelsDrawOffset = -(NumberOfGroups - 1) * Screen.width;
				CurrentLevelGroup = NumberOfGroups - 1;
				Momentum = 0f;
			}
			if(LevelsDrawOffset > 0) {
				LevelsDrawOffset = 0;
				CurrentLevelGroup = 0;
				Momentum = 0f;
			}
		}
		
		foreach(ParalaxScroll scroller in Layers) {
			// Passes progress along the strip, 0 at the first group and 1 at the last.
			scroller.Scroll(-1f * LevelsDrawOffset / ((NumberOfGroups - 1) * Screen.width));
		}
	}
	
	void OnGUI ()
	{
		GUI.skin = this.skin;

		//draw the slideshow selector
		switch(GUIState) {
		case GUIStateOptions.Groups:
			if(GUI.Button(new Rect(Screen.width * .01f, Screen.height - (Screen.width * .11f), Screen.width * .1f, Screen.width * .1f), string.Empty, BackButton)) {
				SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
				SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music Loop", true, .8f);
				SetGUIState(GUIStateOptions.Start);
			}
			
			for(int i = 0; i < NumberOfGroups; i++) {
				// The title covers the middle 60% of page i; the square icon is centred
				// horizontally on that page.
				GUI.DrawTexture(new Rect(LevelsDrawOffset + Screen.width * (i + .2f), Screen.height * .05f, Screen.width * .6f, Screen.height * .25f), MyLevels[i].Title());
				Rect iconRect = new Rect(LevelsDrawOffset + Screen.width * (i + .5f) - Screen.height * .25f, Screen.height * .3f, Screen.height * .5f, Screen.height * .5f);
				GUI.DrawTexture(iconRect, MyLevels[i].Icon());
				switch(MyLevels[i].LockState) {
				case LevelGroup.LockStates.unlocked:
					
					// Opens the Levels screen, which shows CurrentLevelGroup rather than i.
					if(GUI.Button(iconRect, string.Empty)) {
						SetGUIState(GUIStateOptions.Levels);
						SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
					}
					break;
				case LevelGroup.LockStates.locked:
					
					if(GUI.Button(iconRect, string.Empty)) {
						SoundController.instance.PlayClip("GB_Audio_Sound Effects_Panels Close", .7f);
					}
					break;
				case LevelGroup.LockStates.unpurchased:
					// Buying just unlocks the group and saves the whole Levels document to
					// Levels.xml under persistentDataPath.
					if(GUI.Button(iconRect, string.Empty, BuyLockButton)) {
						SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
						MyLevels[i].SetLockState(LevelGroup.LockStates.unlocked);
						Levels.Save(Application.persistentDataPath + "/Levels.xml");
					}
					break;
				}
			}
			
			// Arrow and radio clicks only change CurrentLevelGroup; Update's snap then animates
			// the strip there.
			if(showArrows) {
				if(CurrentLevelGroup > 0 && GUI.Button(new Rect(Screen.width * .05f, Screen.height * .43f, Screen.width * .08f, Screen.height * .25f), string.Empty, LeftArrowButtonStyle)) {
					SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
					CurrentLevelGroup--;
				} 
				if(CurrentLevelGroup < NumberOfGroups - 1 && GUI.Button(new Rect(Screen.width * .86f, Screen.height * .43f, Screen.width * .08f, Screen.height * .25f), string.Empty, RightArrowButtonStyle)) {
					SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
					CurrentLevelGroup++;
				}
			}
			
			int selectedGroup = CustomGUI.Radio(new Rect(Screen.width * .3f, Screen.height * .85f, Screen.width * .4f, Screen.height * .2f), NumberOfGroups, CurrentLevelGroup, IndicatorStyle);
			
			if(selectedGroup != CurrentLevelGroup) {
				CurrentLevelGroup = selectedGroup;
			}
			
			break;
		case GUIStateOptions.Levels:
			// The animated energy-core frame serves both as the selected-indicator background and
			// as the score icon.
			IconSkin.Indicator.onNormal.background = EnergyCore.Texture(this);
			GUI.DrawTexture(new Rect( Screen.width * 0.01f, Screen.height * 0.014f, Screen.height * 0.075f, Screen.height * 0.075f), EnergyCore.Texture(this));
			GUI.Label(new Rect(Screen.width * 0.055f, Screen.height * 0.025f, Screen.width * 0.15f, Screen.height * 0.1f),  MyLevels[CurrentLevelGroup].TotalScore.ToString() + "/" + MyLevels[CurrentLevelGroup].MaxScore.ToString() );
			
			if(GUI.Button(new Rect(Screen.width * .12f, Screen.height - (Screen.width * .11f), Screen.width * .1f, Screen.width * .1f), string.Empty, CharacterSelectButton)) {
				SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
				Badger.active = false;
				SetGUIState(GUIStateOptions.CharacterSelect);
			}
			
			// Five levels per row: column i % 5 and row i / 5, so i = 7 sits in column 2 at x
			// 0.575 and row 1 at y 0.215.
			for(int i = 0; i < MyLevels[CurrentLevelGroup].Count; i++) {
				float Requirement = MyLevels[CurrentLevelGroup][i].ScoreRequirement;
				if(!MyLevels[CurrentLevelGroup][i].isHidden) {
					// A positive ScoreRequirement locks the level while the all-groups TotalScore
					// is below it; otherwise the level is locked while the previous level's score
					// is -1, and the first level is never locked by that rule.
					if(CustomGUI.LevelIcon(new Rect(Screen.width * (.275f + .15f * (i % 5)), Screen.height * (.025f + .19f * (i / 5)), Screen.width * .1f, Screen.width * .1f), MyLevels[CurrentLevelGroup][i], (Requirement > 0) ? TotalScore < Requirement : (i > 0) ? MyLevels[CurrentLevelGroup][i - 1].Score == -1 : false, IconSkin)) {
						SoundController.instance.StopTrack();
						SoundController.instance.PlayClip("GB_Audio_Sound Effects_Level Button Press", .7f);
						// The first level of a group loads the scene after the menu; every other
						// level loads its own LevelNumber.
						if(i == 0){
							Application.LoadLevel(Application.loadedLevel + 1);
						} else {
							Application.LoadLevel(MyLevels[CurrentLevelGroup][i].LevelNumber);
						}
					}
				}
			}
			if(GUI.Button(new Rect(Screen.width * .01f, Screen.height - (Screen.width * .11f), Screen.width * .1f, Screen.width * .1f), string.Empty, BackButton)) {
				SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
				SetGUIState(GUIStateOptions.Groups);
			}
			break;
			
		case GUIStateOptions.CharacterSelect:
			
			// Drawn from last to first, so lower indices paint over higher ones where rectangles
			// overlap.
			for(int i = Characters.Length - 1; i >= 0; i--) {

				Rect characterRect = MiscMethods.ScreenPercentageToPixels(Characters[i].UnlockedScreenPos);
				// Bobs each portrait by up to 10 px with the cosine of csTime.
				characterRect.y += Mathf.Cos(csTime) * 10f;
				
				if(Characters[i].Unlocked) {
					GUI.DrawTexture(characterRect, Characters[i].CharacterTexture);
					GUI.DrawTexture(new Rect(characterRect.x + (characterRect.width - Screen.width * .13f)/2f, Screen.height * .71f, Screen.width * .13f, Screen.width * .0325f), Characters[i].Name);
				} else {
					GUI.DrawTexture(characterRect, instance.Characters[i].LockedTexture);
				}
				
				// Selecting stores the character, retextures the badger, plays its voice, returns
				// to Levels and persists the choice through SetCharacter.
				if(Characters[i].Unlocked && GUI.Button(characterRect, string.Empty)) {
					State.Character = (PlayerController.Characters)i;

					Badger.renderer.sharedMaterial.mainTexture = Characters[i].IngameTexture;
					SoundController.instance.PlayClip(Characters[i].Voice, 0.7f);
					Badger.active = true;
					SetGUIState(GUIStateOptions.Levels);

					SetCharacter();
				}
			}
			// Advances on every OnGUI event, not once per frame.
			csTime += Time.deltaTime * .5f;
			GUI.DrawTexture (new Rect (Screen.width * .2f, Screen.height * 0.05f, Screen.width * .6f, Screen.width * .075f), CharacterSelectTitle);
			GUI.Label (new Rect (Screen.width * .2f, Screen.height * 0.04f + Screen.width * .075f, Screen.width * .6f, Screen.width * .075f), CharacterSelectText [State.CurrentLanguage.index]);
			
			if(GUI.Button(new Rect(Screen.width * .01f, Screen.height - (Screen.width * .11f), Screen.width * .1f, Screen.width * .1f), string.Empty, BackButton)) {
				SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
				Badger.active = true;
				SetGUIState(GUIStateOptions.Levels);
			}

			break;
			
		case GUIStateOptions.Delete:
			GUI.Label(new Rect(Screen.width * .25f, Screen.height * .4f, Screen.width * .5f, Screen.width * .1f), DeleteText[State.CurrentLanguage.index]);
			// Resetting from the template writes LevelData, and DeleteAll then removes every key,
			// including that one, so the next Start resets again. GUIState is set to Deleted
			// before the reload, so the reloaded menu opens on the confirmation.
			if(GUI.Button(new Rect(Screen.width * .35f, Screen.height * .5f, Screen.width * .1f, Screen.width * .1f), string.Empty, YesButton)) {
				LoadLevelData(true);
				PlayerPrefs.DeleteAll();
				
				SetGUIState(GUIStateOptions.Deleted);
				
				Application.LoadLevel(Application.loadedLevel);
			}
			if(GUI.Button(new Rect(Screen.width * .55f, Screen.height * .5f, Screen.width * .1f, Screen.width * .1f), string.Empty, NoButton)) {
				SetGUIState(GUIStateOptions.Options);
			}
			break;
			
		case GUIStateOptions.Deleted:
			GUI.Label(new Rect(Screen.width * .25f, Screen.height * .4f, Screen.width * .5f, Screen.width * .1f), "Save Data Deleted!");
			if(GUI.Button(new Rect(Screen.width * .45f, Screen.height * .5f, Screen.width * .1f, Screen.width * .1f), string.Empty, BackButton)) {
				SetGUIState(GUIStateOptions.Options);
			}
			break;
			
		case GUIStateOptions.Credits:
			if(GUI.Button(new Rect(Screen.width * .01f, Screen.height - (Screen.width * .11f), Screen.width * .1f, Screen.width * .1f), string.Empty, BackButton)) {
				SoundController.instance.PlayClip("GB_Audio_Sound Effects_Button Press", 1f);
				SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music 02", true, .8f);
				SetGUIState(GUIStateOptions.Options);
			}
			break;
		case GUIStateOptions.Start:
			// The button face is the texture for the current language.
			if(GUI.Button (new Rect (Screen.width * .925f, Screen.height - Screen.width * .075f, Screen.width * .075f, Screen.width * .075f), LanguageOptionsButtons[State.CurrentLanguage.index])) {
				SetGUIState(GUIStateOptions.LanguageSelect);
			}

			if(GUI.Button (new Rect (0, Screen.height - Screen.width * .075f, Screen.width * .075f, Screen.width * .075f), QuitButton)) {
				Application.Quit();
			}
			break;
		}
	}

	/// <summary>
	/// Resets the running totals, reloads the document and rebuilds MyLevels group by group. Scene
	/// numbers are handed out consecutively from the menu scene + 2 across all groups; e.g. with
	/// the menu at 0 and 25 levels per group, group 1 level 0 gets 27. A score of "-1" counts as 0
	/// and as not completed.
	/// </summary>
	public void LoadLevelData(bool bReset = false) {
		TotalScore = 0;
		State.TotalLevelsCompleted = 0;
		MaxScore = 0;
		
		if(bReset) {
			Levels.LoadXml(LevelsXml.text);
			PlayerPrefs.SetString("LevelData", LevelsXml.text);
		} else {
			Levels.Load();
		}
		
		NumberOfGroups = int.Parse(Levels.SelectSingleNode("Levels>0").Attributes["@Groups"]);
		
		CustomXml.XmlNodeList Groups = Levels.SelectNodes("Levels>0>Group");
		
		MyLevels = new LevelGroup[NumberOfGroups];
		int levelNumber = Application.loadedLevel + 2;
		
		for(int i = 0; i < NumberOfGroups; i++) {
			int LevelsPerGroup = int.Parse(Groups[i].Attributes["@LevelsPerGroup"]);
			MyLevels[i] = new LevelGroup(LevelsPerGroup, Groups[i].Attributes["@Name"], Groups[i].Attributes["@Icon"], Groups[i].Attributes["@Title"]);
			
			// "False" unlocks, "Buy" marks the group for purchase, and any other value keeps
			// LevelGroup's default state.
			if(Groups[i].Attributes["@Locked"].Equals("False")) {
				MyLevels[i].SetLockState(LevelGroup.LockStates.unlocked);
			} else if(Groups[i].Attributes["@Locked"].Equals("Buy")) {
				MyLevels[i].SetLockState(LevelGroup.LockStates.unpurchased);
			}
			
			for(int j = 0; j < LevelsPerGroup; j++) {
				CustomXml.XmlNode node = Levels.SelectSingleNode(string.Format("Levels>0>Group>{0}>Level>{1}", i, j));
				
				string nName = node.Attributes["@Name"];
				string nScore = node.Attributes["@Score"];
				string nReport = node.Attributes["_text"];
				// An absent requirement becomes "0", which the Levels screen treats as no score
				// gate.
				string nUnlockRequirement = (node.Attributes.HasKey("@UnlockRequirement")) ? node.Attributes["@UnlockRequirement"] : "0";
				
				// Any value other than "0" marks a boss level.
				bool isBoss = !node.Attributes["@isBoss"].Equals("0");
				
				// Only the fifth group (i == 4) passes true for the last argument.
				LevelData newNode = new LevelData(nName,  levelNumber, nScore, nReport, isBoss, nUnlockRequirement, i==4);
				MyLevels[i].Add(newNode);
				
				if(!newNode.isHidden) {
					TotalScore += (nScore.Equals("-1")) ? 0 : int.Parse(nScore);
					MaxScore += 3;
					
					if(!nScore.Equals("-1")) State.TotalLevelsCompleted++;
				}

				levelNumber++;
			}
		}
		
		// When both of these levels are unplayed, the menu starts on group 0; otherwise
		// CurrentLevelGroup keeps its value.
		if(GetLevelData(0, 8).Score == -1 && GetLevelData(1, 0).Score == -1) {
			CurrentLevelGroup = 0;
		}
		
		State.TotalScore = TotalScore;
	}

	public static LevelData GetLevelData(int group, int index) {
		// A negative index counts from the end, so -1 gives the group's last level.
		if(index < 0) {
			index = MyLevels[group].Count + index;
		}
		return (MyLevels[group][index]);	
	}

	/// <summary>
	/// Converts a scene number to a level by subtracting the first level's LevelNumber and walking
	/// the groups; e.g. with 25 levels per group starting at scene 2, scene 30 gives offset 28, so
	/// group 1, index 3. Past the end it returns the first level.
	/// </summary>
	public static LevelData GetLevelData(int level) {
		int offset = level - GetLevelData(0, 0).LevelNumber;
		
		foreach(LevelGroup group in MyLevels) {
			if(offset < group.Length) {
				return(group[offset]);
			} else {
				offset -= group.Length;
			}
		}
		return(GetLevelData(0, 0));
	}
	
	public static LevelGroup GetChapterData(int group) {
		return(MyLevels[group]);
	}

	/// <summary>
	/// Static, so it works only once Awake has set instance. Each of the four cameras is active
	/// only in its own state. Overlay states dim to 0.7 and turn off the flare layer, Start clears
	/// both, and every other state leaves them unchanged.
	/// </summary>
	public static void SetGUIState(GUIStateOptions state) {
		instance.StartCamera.active = state == GUIStateOptions.Start;
		instance.OptionsCamera.active = state == GUIStateOptions.Options;
		instance.MediaCamera.active = state == GUIStateOptions.Media;
		instance.LanguageCamera.active = state == GUIStateOptions.LanguageSelect;
		if(state == GUIStateOptions.Options || state == GUIStateOptions.Purhcase || state == GUIStateOptions.Media || state == GUIStateOptions.Credits){
			DimScreen.instance.Alpha = .7f;
			((Behaviour)Camera.mainCamera.GetComponent("FlareLayer")).enabled = false;
		} else if(state == GUIStateOptions.Start) {
			((Behaviour)Camera.mainCamera.GetComponent("FlareLayer")).enabled = true;
			SoundController.instance.PlayTrack("GB_Audio_Music_Frontend Music Loop", true, .8f);
			DimScreen.instance.Alpha = 0f;
		}

		// The chapter subtitle is visible only on the Groups screen.
		if(state == GUIStateOptions.Groups) {
			instance.SetSubtitleText();
		} else {
			instance.ChapterSubtitle.active = false;
		}

		try {
			if(state == GUIStateOptions.Credits) Credits.instance.gameObject.active = true;
		} catch(System.NullReferenceException e) {
			Debug.Log(e.Message);
		}

		GUIState = state;
	}
	
	/// <summary>
	/// Any language without a case here, English included, gets empty text. The Vector2 position is
	/// widened to a Vector3 with z = 0.
	/// </summary>
	private void SetSubtitleText() {
		switch(State.CurrentLanguage.systemLanguage) {
		case SystemLanguage.French:
		   	ChapterSubtitle.text = FrenchChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.German:
			ChapterSubtitle.text = GermanChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Spanish:
			ChapterSubtitle.text = SpanishChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Italian:
			ChapterSubtitle.text = ItalianChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Portuguese:
			ChapterSubtitle.text = PortugueseChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Russian:
			ChapterSubtitle.text = RussianChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Chinese:
			ChapterSubtitle.text = ChineseChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Korean:
			ChapterSubtitle.text = KoreanChapterSubtitles[CurrentLevelGroup];
			break;
		case SystemLanguage.Japanese:
			ChapterSubtitle.text = JapaneseChapterSubtitles[CurrentLevelGroup];
			break;
		default:
			ChapterSubtitle.text = string.Empty;
			break;
		}
		ChapterSubtitle.transform.position = ChapterSubtitleTextPositions[CurrentLevelGroup];
		ChapterSubtitle.active = true;
	}

	/// <summary>
	/// Applies the chosen in-game texture to the shared character material. Only a
	/// NullReferenceException is caught, but finally saves the choice even when another exception
	/// propagates.
	/// </summary>
	void SetCharacter() {
		try {
			CharacterMaterial.mainTexture = Characters[(int)State.Character].IngameTexture;
		} catch(System.NullReferenceException e) { 
			Debug.Log(e.Message);
		} finally {
			PlayerPrefs.SetInt("Charcter", (int)State.Character);
		}
	}
}
