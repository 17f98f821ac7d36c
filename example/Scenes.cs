// The host's scene list: each scene built in code with the scripts' own components and the field values a scene would
// give them. Art and sound are blank placeholders made here.
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Read both by Register for the scene list and by MainMenu for the menu's level data, so the
	/// two see the same levels.
	/// </summary>
	public static string LevelsPath = System.AppContext.BaseDirectory + "Levels.xml";
	// The in-level character material: the menu puts the chosen character's texture on it.
	public static Material CharacterMaterial = new Material(Shader.Find("Diffuse"));
	/// <summary>
	/// Comic tracks get 20-second clips and the others 60-second clips in MainMenu.
	/// </summary>
	static string[] Music = { "GB_Audio_Music_Frontend Music Loop", "GB_Audio_Music_Frontend Music 02", "GB_Audio_Music_Comic1", "GB_Audio_Music_Comic6" };
	/// <summary>
	/// Voice0 to Voice5 match the Voice names given to the six characters.
	/// </summary>
	static string[] Effects = { "GB_Audio_Sound Effects_Button Press", "GB_Audio_Sound Effects_Level Button Press", "GB_Audio_Sound Effects_Panels Close", "GB_Audio_Sound Effects_Trigger", "GB_Audio_Sound Effects_Vortex Disappear", "GB_Audio_Sound Effects_Vortex Going In", "Voice0", "Voice1", "Voice2", "Voice3", "Voice4", "Voice5" };

	public static void Register() {
		// Clearing first means a second call does not append the scenes twice.
		Host.Scenes.Clear();
		// The order fixes scene indices: 0 is the intro that Program loads, 1 the main menu, 2 the
		// comic, and levels follow from 3 in document order.
		Host.Scenes.Add(new Host.Scene("Intro", Intro));
		Host.Scenes.Add(new Host.Scene("MainMenu", MainMenu));
		Host.Scenes.Add(new Host.Scene("Comic", Comic));
		foreach (XElement level in XDocument.Load(LevelsPath).Descendants("Level")) {
			// A missing isBoss attribute casts to null, which is not "0", so only an explicit "0"
			// makes a normal level and everything else counts as a boss level.
			bool boss = (string)level.Attribute("isBoss") != "0";
			// boss is a new local each iteration, so every scene's lambda keeps its own level's
			// value.
			Host.Scenes.Add(new Host.Scene((string)level.Attribute("Name"), () => Level(boss)));
		}
	}

	/// <summary>
	/// Parent is set before position, so x and y are world coordinates; objects made with shown
	/// false get no MeshRenderer and so are never listed by Show as objects.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null, bool shown = true) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.position = new Vector3(x, y, 0);
		if (shown) {
			obj.AddComponent<MeshRenderer>();
		}
		return obj;
	}

	/// <summary>
	/// Anything loaded that is not a Texture2D comes back as null through the as cast.
	/// </summary>
	static Texture2D Art(string name) {
		return Resources.Load(name) as Texture2D;
	}

	/// <summary>
	/// The hover texture is looked up under the button's name plus "Hover".
	/// </summary>
	static T Button<T>(string name, float x, float y, Transform parent) where T : GameObjectButton {
		T button = Make(name, x, y, parent).AddComponent<T>();
		button.Normal = Art(name);
		button.Hover = Art(name + "Hover");
		return button;
	}

	/// <summary>
	/// Buttons sit five to a row, 3 units apart starting 6 left of x, each row 3 lower: the seventh
	/// button (i 6) goes to x-3, y -1.
	/// </summary>
	static Transform Panel(string name, float x, MainMenuGUI.GUIStateOptions state, Transform parent, params string[] buttons) {
		Transform panel = Make(name, x, 0, parent, false).transform;
		panel.gameObject.AddComponent<MoveOptions>().GUIState = state;
		for (int i = 0; i < buttons.Length; i++) {
			Button<GameObjectButton>(buttons[i], x - 6 + 3 * (i % 5), 2 - 3 * (i / 5), panel);
		}
		return panel;
	}

	/// <summary>
	/// The camera is moved to z -10 after Make placed it at 0, putting it in front of the scene's
	/// objects at z 0.
	/// </summary>
	static Camera MakeCamera(string name, float x, float y, float size) {
		Camera camera = Make(name, x, y, null, false).AddComponent<Camera>();
		camera.transform.position = new Vector3(x, y, -10);
		camera.orthographicSize = size;
		return camera;
	}

	/// <summary>
	/// One string per entry of State.Languages, in that order, with the language's English name
	/// appended, such as "Credits (French)".
	/// </summary>
	static string[] PerLanguage(string text) {
		return System.Array.ConvertAll(State.Languages, language => text + " (" + language.EnglishName + ")");
	}

	static void Intro() {
		// The intro shows two images, each with a length of 2.
		IntroVideo intro = Make("IntroVideo", 0, 0, null, false).AddComponent<IntroVideo>();
		intro.gameObject.AddComponent<GUITexture>();
		intro.images = new IntroVideo.IntroImage[2];
		for (int i = 0; i < 2; i++) {
			intro.images[i] = new IntroVideo.IntroImage { image = Art("Intro" + i), length = 2 };
		}
	}

	static void MainMenu() {
		Camera main = MakeCamera("Main Camera", 0, 0, 5);
		main.gameObject.tag = "MainCamera";
		main.gameObject.AddComponent<FlareLayer>();
		MainMenuGUI menu = Make("MainMenuGUI", 0, 0, null, false).AddComponent<MainMenuGUI>();
		// The menu gets the same file text that Register read.
		menu.LevelsXml = new TextAsset { text = System.IO.File.ReadAllText(LevelsPath) };
		menu.NumberOfGroups = 6;
		menu.skin = new GUISkin();
		menu.CharacterMaterial = CharacterMaterial;
		menu.EnergyCore.Frames = new Texture2D[] { Art("EnergyCore0"), Art("EnergyCore1") };
		// Six characters with only the first unlocked; their rects start at x 2, 18, up to 82,
		// each 14 wide.
		menu.Characters = new MainMenuGUI.CharacterSelectData[6];
		for (int i = 0; i < 6; i++) {
			menu.Characters[i] = new MainMenuGUI.CharacterSelectData {
				CharacterTexture = Art("Character" + i), LockedTexture = Art("CharacterLocked"), IngameTexture = Art("Ingame" + i),
				Name = Art("CharacterName" + i), Unlocked = i == 0, character = (PlayerController.Characters)i,
				Voice = "Voice" + i, UnlockedScreenPos = new Rect(2 + 16 * i, 30, 14, 35)
			};
		}
		menu.DeleteText = PerLanguage("Delete all progress?");
		menu.CharacterSelectText = PerLanguage("Choose your character");
		menu.LanguageOptionsButtons = System.Array.ConvertAll(State.Languages, language => Art("Flag" + language.EnglishName));
		menu.QuitButton = Art("Quit");
		menu.CharacterSelectTitle = Art("CharacterSelectTitle");
		// The arrays are filled in place, so their lengths come from MainMenuGUI; l + 1 skips the
		// first language, and each entry is that language's local name with the chapter number
		// from 1.
		string[][] subtitles = { menu.FrenchChapterSubtitles, menu.GermanChapterSubtitles, menu.SpanishChapterSubtitles, menu.ItalianChapterSubtitles,
			menu.PortugueseChapterSubtitles, menu.RussianChapterSubtitles, menu.ChineseChapterSubtitles, menu.KoreanChapterSubtitles, menu.JapaneseChapterSubtitles };
		for (int l = 0; l < subtitles.Length; l++) {
			for (int i = 0; i < subtitles[l].Length; i++) {
				subtitles[l][i] = State.Languages[l + 1].LocalName + " " + (i + 1);
			}
		}
		menu.ChapterSubtitle = Make("ChapterSubtitle", 0, -3).AddComponent<TextMesh>();

		SoundController sound = Make("SoundController", 0, 0, null, false).AddComponent<SoundController>();
		sound.MusicTracks = System.Array.ConvertAll(Music, name => new AudioClip(name, name.Contains("Comic") ? 20 : 60));
		sound.clips = System.Array.ConvertAll(Effects, name => new AudioClip(name, 1));
		AudioSource music = sound.gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.clip = sound.MusicTracks[0];
		for (int i = 0; i < 3; i++) {
			sound.gameObject.AddComponent<AudioSource>();
		}

		Make("DimScreen", 0, 0).AddComponent<DimScreen>();
		menu.Title = Make("Title", 0, 3).transform;
		menu.Badger = Make("Badger", -5, 0).transform;
		menu.Badger.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		menu.Buttons = Make("Buttons", 0, 0, null, false).transform;
		// Four start buttons at x 4 from y 3 down to -3, each naming through MoveOptions the menu
		// state its slide ends in.
		string[] starts = { "PlayButton", "OptionsButton", "MediaButton", "ShopButton" };
		MainMenuGUI.GUIStateOptions[] states = { MainMenuGUI.GUIStateOptions.Groups, MainMenuGUI.GUIStateOptions.Options, MainMenuGUI.GUIStateOptions.Media, MainMenuGUI.GUIStateOptions.Purhcase };
		for (int i = 0; i < 4; i++) {
			Button<GameObjectButton>(starts[i], 4, 3 - 2 * i, menu.Buttons).gameObject.AddComponent<MoveOptions>().GUIState = states[i];
		}
		// The exit button has no MoveOptions, so pressing it starts no slide.
		Button<GameObjectButton>("ExitButton", 7, -4, menu.Buttons);

		// Each menu screen has its own camera 40 units further along x, and its panel is built at
		// the same x under that camera.
		menu.StartCamera = MakeCamera("StartCamera", 0, 0, 5);
		menu.OptionsCamera = MakeCamera("OptionsCamera", 40, 0, 5);
		menu.MediaCamera = MakeCamera("MediaCamera", 80, 0, 5);
		menu.LanguageCamera = MakeCamera("LanguageCamera", 120, 0, 5);
		MainMenuGUI.GUIStateOptions back = MainMenuGUI.GUIStateOptions.Start;
		Transform options = Panel("OptionsPanel", 40, back, menu.OptionsCamera.transform, "CreditsButton", "DeleteButton", "BackButton");
		// Each toggle's name depends on its option, and its off texture is that name plus "Off".
		foreach (GameObjectToggle.stateOptions option in new GameObjectToggle.stateOptions[] { GameObjectToggle.stateOptions.Audio, GameObjectToggle.stateOptions.Guide }) {
			string name = option == GameObjectToggle.stateOptions.Audio ? "SfxButton" : "GuideButton";
			GameObjectToggle toggle = Button<GameObjectToggle>(name, 34 + 3 * (int)option, -1, options);
			toggle.StateOption = option;
			toggle.Off = Art(name + "Off");
		}
		Panel("MediaPanel", 80, back, menu.MediaCamera.transform, "AchivementsButton", "FacebookButton", "MoreAppsButton", "TwitterButton", "BackButton");
		Panel("LanguagePanel", 120, back, menu.LanguageCamera.transform, "EnglishButton", "FrenchButton", "GremanButton", "SpanishButton", "ItalianButton",
			"PortugueseButton", "RussianButton", "ChineseButton", "KoreanButton", "JapaneseButton");
		// The shop panel sits in the start view at x 0 with no parent camera.
		Transform shop = Panel("ShopPanel", 0, back, null, "BackButton");
		Make("BuyButton", -3, -3, shop).AddComponent<BuyButton>().ItemNames = new string[] { "unlock_chapter_6", "character_pack" };

		GameObject credits = Make("Credits", 8, -6);
		// Stretched 4 by 1.6 and placed low and to the right for the credits text.
		credits.transform.localScale = new Vector3(4, 1.6f, 1);
		Credits scroll = credits.AddComponent<Credits>();
		credits.AddComponent<TextMesh>();
		scroll.speed = 2;
		scroll.creditsText = PerLanguage("Credits");
		// Two parallax layers, the second with twice the distance.
		Make("Stars", 0, 0).AddComponent<ParalaxScroll>().Distance = 10;
		Make("Planets", 0, 0).AddComponent<ParalaxScroll>().Distance = 20;
	}

	static void Comic() {
		for (int i = 0; i < 6; i++) {
			ComicController comic = Make("Comic" + i, 0, 0, null, false).AddComponent<ComicController>();
			comic.gameObject.AddComponent<GUITexture>().texture = Art("Comic" + i);
			comic.ComicNumber = i;
			comic.Speed = 1;
			// Even comics get two panels and odd ones three; panels are 512 by 300 in two columns,
			// so panel 2 starts at (0, 300).
			for (int p = 0; p < 2 + i % 2; p++) {
				comic.Panels.Add(new ComicPanel(new Rect(512 * (p % 2), 300 * (p / 2), 512, 300), 2));
			}
		}
	}

	static void Level(bool boss) {
		MakeCamera("Main Camera", 0, 1, 5).gameObject.tag = "MainCamera";
		// The player uses the shared character material, so the texture chosen in the menu shows
		// on it.
		GameObject player = Make("Player", -8, 0);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		// With its mesh renderer this gives the player two renderers with the same bounds, the
		// case Show prints only once.
		player.AddComponent<TrailRenderer>();
		player.AddComponent<SphereCollider>().radius = .5f;
		player.GetComponent<MeshRenderer>().sharedMaterial = CharacterMaterial;
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.LaunchPower = 1;
		controller.DotMesh = new Mesh { name = "Dot" };
		controller.BarMesh = new Mesh { name = "Bar" };
		controller.DotMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		controller.LineMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		// A child at the same spot with the same radius, tagged "Player Collider".
		GameObject playerCollider = Make("PlayerCollider", -8, 0, player.transform, false);
		playerCollider.tag = "Player Collider";
		playerCollider.AddComponent<SphereCollider>().radius = .5f;

		ScoreController score = Make("ScoreController", 0, 0, null, false).AddComponent<ScoreController>();
		score.isBoss = boss;
		score.Points = 3;
		score.Lives = 2;
		score.BossHealth = Make("BossHealth", 0, 7, score.transform);
		// Hidden until ShowBossHealth turns it on.
		score.BossHealth.active = false;
		Transform gui = Make("GameGUI", 0, 0, null, false).transform;
		gui.gameObject.AddComponent<GameGUIController>();
		Button<GameObjectButton>("MenuButton", -10, 7, gui);
		Button<GameObjectButton>("RestartButton", -8, 7, gui);

		// The goal is a trigger sphere of radius 1 tagged "Finish", 16 units right of the player.
		GameObject goal = Make("Goal", 8, 0);
		goal.tag = "Finish";
		SphereCollider vortex = goal.AddComponent<SphereCollider>();
		vortex.radius = 1;
		vortex.isTrigger = true;
		goal.AddComponent<GoalController>().PlayerSpeed = 2;
		Make("DimScreen", 0, 1, null).AddComponent<DimScreen>();
		if (boss) {
			// Boss levels open with a cutscene that moves the camera to the goal and zooms to size
			// 3 over 2, then stops; the worm's NpcBob starts disabled.
			InGameCutscene cutscene = Make("Cutscene", 0, 0, null, false).AddComponent<InGameCutscene>();
			cutscene.PlayOnAwake = true;
			cutscene.Actions.Add(new ActionListLink { body = new CameraAction { maxTime = 2, Position = new Vector3(8, 1, -10), Size = 3 } });
			cutscene.Actions.Add(new ActionListLink { body = new StopAction { delay = .5f } });
			Make("Worm", 6, 3).AddComponent<NpcBob>().enabled = false;
		}
		GameObject pan = Make("StartPan", 0, 0, null, false);
		pan.AddComponent<StartPan>();
		Make("BlackPlane", 0, 1, pan.transform);

		// Shrapnel is an inactive template, and the box below is given three launch velocities for
		// it.
		GameObject shrapnel = Make("Shrapnel", 0, 0);
		shrapnel.AddComponent<Rigidbody>();
		shrapnel.AddComponent<DestroyOnBecameInvisible>();
		shrapnel.active = false;
		DestructableController box = Make("Destructable", 0, -3).AddComponent<DestructableController>();
		box.gameObject.AddComponent<BoxCollider>().size = Vector3.one;
		box.Shrapnel = shrapnel.transform;
		box.ShrapnelVelocities = new Vector3[] { new Vector3(-3, 3, 0), new Vector3(3, 3, 0), new Vector3(0, -4, 0) };
		// Make sets a world position, so the trigger sits at (-3, -3), three units left of the box
		// it belongs to.
		GameObject trigger = Make("Trigger", -3, -3, box.transform);
		BoxCollider area = trigger.AddComponent<BoxCollider>();
		area.size = Vector3.one;
		area.isTrigger = true;
		trigger.AddComponent<TriggerController>().DelayTime = .5f;

		ConvertCubesToWalls walls = Make("Walls", 0, 0, null, false).AddComponent<ConvertCubesToWalls>();
		walls.wallMaterial = new Material(Shader.Find("Diffuse"));
		walls.endMaterial = new Material(Shader.Find("Diffuse"));
		walls.asteroidMaterial = new Material(Shader.Find("Diffuse"));
		// Two barriers: a 6 by 1 bar at y 5 and a 2 by 2 block at (4, -5).
		Cube(0, 5, 6, 1);
		Cube(4, -5, 2, 2);

		GameObject asteroid = Make("Asteroid", -4, 4);
		asteroid.AddComponent<Rigidbody>();
		asteroid.AddComponent<AsteroidRotationController>();
		asteroid.AddComponent<TutorialAsteroidController>().Speed = 2;
		// The guide text has no renderer and appears only through its GUIText.
		GameObject guide = Make("GuideText", 0, 0, null, false);
		guide.AddComponent<GUIText>().text = "Your last path";
		guide.AddComponent<GuideDesctriptionText>();

		GameObject twinkle = Make("Twinkle", 0, 0);
		twinkle.active = false;
		GameObject ship = Make("SkipShip", -12, 6);
		ship.AddComponent<TrailRenderer>();
		SkipShipController skip = ship.AddComponent<SkipShipController>();
		skip.isSkip = false;
		skip.Twinkle = twinkle.transform;
		// The skip ship starts on the first of its four points, from (-12, 6) across to (12, 6).
		skip.Points = new Vector3[] { new Vector3(-12, 6, 0), new Vector3(-4, 9, 0), new Vector3(4, -2, 0), new Vector3(12, 6, 0) };
	}

	/// <summary>
	/// A unit quad in two triangles, scaled by the transform so the collider of size one covers
	/// width by height; RecalculateBounds gives the renderer the bounds that Show prints.
	/// </summary>
	static void Cube(float x, float y, float width, float height) {
		GameObject cube = Make("Cube", x, y);
		cube.transform.localScale = new Vector3(width, height, 1);
		cube.AddComponent<BoxCollider>().size = Vector3.one;
		cube.AddComponent<BarrierController>();
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-.5f, -.5f, 0), new Vector3(.5f, -.5f, 0), new Vector3(-.5f, .5f, 0), new Vector3(.5f, .5f, 0) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		mesh.RecalculateBounds();
		cube.AddComponent<MeshFilter>().mesh = mesh;
	}
}
