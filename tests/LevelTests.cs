/*
 * Plays levels entered through GameTest.Play, runs simulated time and asserts on the camera,
 * player, score, sounds and saved progress. Launch and Win stand in for a player's drag and for
 * finishing a level. Several tests set State.isRestart before Play; a restarted level has its
 * opening pan disabled and State.isBeforeStart false, as RestartSkipsThePanAndMenuShowsTheLevels
 * checks. The tests cover the opening pan, boss cutscene, goal vortex, chapter ends, score saving,
 * skip ship, triggers, wall meshes, asteroids and the aim guide with its arc meshes.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
	/// <summary>
	/// Camera position once play has begun, whether after the pan, a skip or the boss cutscene.
	/// </summary>
	static readonly Vector3 PlayView = new Vector3(0, 1, -10);

	/// <summary>
	/// Clip names carry a long prefix, so only the ending is matched, on any playing source of the
	/// sound controller.
	/// </summary>
	static bool Sounding(string clip) {
		return System.Array.Exists(SoundController.instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.EndsWith(clip));
	}

	// Drags the mouse that many pixels from the screen's centre, as a player aims.
	static void Launch(float dx, float dy) {
		// No mouse moves come between press and release, so only the two end points make the drag.
		Host.MouseDown(512, 300);
		Host.MouseUp(512 + dx, 300 + dy);
	}

	// Plays a level to its goal with that many lives left.
	static void Win(int group, int index, int lives = 2) {
		// Three seconds let the level start. The player is then put at (7, 0, 0), and five more
		// seconds let the level end and load its next scene, as the callers' checks show.
		Play(group, index);
		Host.Run(3);
		ScoreController.instance.Lives = lives;
		PlayerController.instance.transform.position = new Vector3(7, 0, 0);
		Host.Run(5);
	}

	[Fact]
	public void StartPanFadesPansAndZoomsOut() {
		// The pan starts zoomed in at x 8 with size 3. The black plane is half faded by 0.5 s, the
		// camera passes the centre by 2.5 s and is zooming out by 4.5 s. Play starts by 5.5 s.
		Play(0, 1);
		Camera cam = Camera.mainCamera;
		Assert.Equal(3, cam.orthographicSize);
		Assert.Equal(new Vector3(8, 0, -10), cam.transform.position);
		Host.Run(.5f);
		Assert.InRange(Find("BlackPlane").renderer.material.color.a, .4f, .6f);
		Host.Run(2);
		Assert.InRange(cam.transform.position.x, -2, 2);
		Host.Run(2);
		Assert.InRange(cam.orthographicSize, 3.5f, 6.5f);
		Assert.True(State.isBeforeStart);
		Host.Run(1);
		Assert.False(State.isBeforeStart);
		Assert.Equal(PlayView, cam.transform.position);
		// The play size depends on the aspect: 4:3 gives -2.25 × 1.333 + 11 = 8 and 16:9 gives -4
		// + 11 = 7.
		Assert.Equal(-2.25f * cam.aspect + 11, cam.orthographicSize, 3);

		Play(0, 1);
		// The first click during the pan does not end it; the second one jumps straight to play.
		Host.MouseDown(9, 9);
		Host.MouseUp(9, 9);
		Assert.True(State.isBeforeStart);
		Host.MouseDown(9, 9);
		Host.MouseUp(9, 9);
		Assert.False(State.isBeforeStart);
		Assert.Equal(PlayView, Camera.mainCamera.transform.position);

		// The boss level has its pan disabled.
		Play(1, 24);
		Assert.False(Find("StartPan").GetComponent<StartPan>().enabled);
	}

	[Fact]
	public void BossCutsceneFreezesThePlayerThenRestores() {
		// The boss cutscene hides the game GUI and disables the player while the worm moves. After
		// 1 s the camera is near x 4 with size near 5, and by 3 s play is restored with the boss
		// health shown.
		Play(1, 24);
		Camera cam = Camera.mainCamera;
		Assert.True(State.CutScenePlaying);
		Assert.False(GameGUIController.instance.gameObject.active);
		Assert.False(PlayerController.instance.enabled);
		Assert.True(Find("Worm").GetComponent<NpcBob>().enabled);
		Host.Run(1);
		Assert.InRange(cam.transform.position.x, 3, 5);
		Assert.InRange(cam.orthographicSize, 4.5f, 5.5f);
		Host.Run(2);
		Assert.False(State.CutScenePlaying);
		Assert.Equal(PlayView, cam.transform.position);
		Assert.Equal(-2.25f * cam.aspect + 11, cam.orthographicSize, 3);
		Assert.True(GameGUIController.instance.gameObject.active);
		Assert.True(PlayerController.instance.enabled);
		Assert.True(ScoreController.instance.BossHealth.active);

		// After a restart the cutscene is not played again.
		Host.Click("RestartButton");
		Host.Frame();
		Assert.False(State.CutScenePlaying);
		Assert.True(ScoreController.instance.BossHealth.active);
		Assert.True(PlayerController.instance.enabled);
	}

	[Fact]
	public void VortexTakesThePlayerInAndLoadsTheNextLevel() {
		Play(0, 0);
		Transform player = PlayerController.instance.transform, goal = GoalController.instance.transform;
		// The first launch leaves the player stationary after 5 s, and a zero-length drag does not
		// move it either.
		Launch(300, 0);
		Host.Run(5);
		Assert.True(PlayerController.instance.Stationary);
		Launch(0, 0);
		Assert.True(PlayerController.instance.Stationary);
		Launch(300, 0);
		// A 300-pixel drag to the right gives a velocity whose x equals the camera's orthographic
		// size.
		Assert.Equal(new Vector3(Camera.mainCamera.orthographicSize, 0, 0), player.rigidbody.velocity);
		Host.Run(2.1f);
		// 2.1 s after launch the player sits 0.9 to 1 short of the goal and the score reads 2. It
		// is then drawn in and shrunk. The goal shrinks with its own sound, and by 6.6 s scene 4,
		// the next level, is loaded with the score saved.
		Assert.InRange(player.position.x - goal.position.x, -1, -.9f);
		Assert.Equal(2, ScoreController.instance.Score);
		Assert.True(Sounding("Vortex Going In"));
		Host.Run(2);
		Assert.InRange((player.position - goal.position).magnitude, .3f, .5f);
		Assert.InRange(player.localScale.y, .3f, .5f);
		Host.Run(1.5f);
		Assert.InRange(goal.localScale.x, .1f, .9f);
		Assert.True(Sounding("Vortex Disappear"));
		Host.Run(1);
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(2, MainMenuGUI.GetLevelData(0, 0).Score);
		Assert.Equal(2, State.TotalScore);
		Assert.Contains("Score=\"2\"", PlayerPrefs.GetString("LevelData"));
	}

	[Fact]
	public void ChapterEndsReturnToTheChapters() {
		// Winning the chapter 1 boss returns to the chapter list, unlocks chapter 2 and sets the
		// achievement key.
		Win(1, 24);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(MainMenuGUI.GUIStateOptions.Groups, MainMenuGUI.GUIState);
		Assert.Equal(MenuGUIObjects.LevelGroup.LockStates.unlocked, MainMenuGUI.GetChapterData(2).LockState);
		Assert.Equal(1, PlayerPrefs.GetInt("Opened up a whole can of worms"));
		// The chapter 4 boss does not unlock the unpurchased chapter 5.
		Win(4, 24);
		Assert.Equal(MenuGUIObjects.LevelGroup.LockStates.unpurchased, MainMenuGUI.GetChapterData(5).LockState);
		Win(5, 24);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Drawn("Chapter6Title"));
		// Level index 18 of chapter 1 also returns to the menu, though it is not the chapter's
		// last level.
		Win(1, 18);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void OnlyAnImprovedScoreIsSaved() {
		// With 2, 0 and then 3 lives the level scores 2, 0 and 3. The 0 does not replace the 2,
		// and the 3 replaces it and unlocks an achievement.
		Win(0, 0);
		Win(0, 0, 0);
		Assert.Equal(2, MainMenuGUI.GetLevelData(0, 0).Score);
		Assert.Equal(2, State.TotalScore);
		Win(0, 0, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("Badger of Honour"));
		// The reload shows the improved score came from the save, not only from memory.
		Menu();
		Assert.Equal(3, MainMenuGUI.GetLevelData(0, 0).Score);
		Assert.Equal(3, State.TotalScore);
	}

	[Fact]
	public void SkipShipFliesItsCurveThenSkips() {
		Play(0, 0);
		Transform ship = Find("SkipShip").transform;
		// The ship starts at zero scale, is near (0, 4.125, 0) by 2 s and is hidden by 4.5 s.
		Assert.Equal(Vector3.zero, ship.localScale);
		Host.Run(2);
		Assert.True((ship.position - new Vector3(0, 4.125f, 0)).magnitude < .2f);
		Host.Run(2.5f);
		Assert.False(ship.renderer.enabled);
		// Even with isSkip set and a score of 3, the level is still loaded after 25 s. By 65 s the
		// next scene is loaded, score 0 is recorded and the skip time is saved.
		ship.GetComponent<SkipShipController>().isSkip = true;
		ScoreController.instance.Score = 3;
		Host.Run(25);
		Assert.Equal(3, Application.loadedLevel);
		Host.Run(40);
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(0, MainMenuGUI.GetLevelData(0, 0).Score);
		Assert.True(PlayerPrefs.HasKey("LastSkip"));
	}

	[Fact]
	public void RestartSkipsThePanAndMenuShowsTheLevels() {
		Play(0, 1);
		Host.Run(1);
		// A restart reloads the same scene, scene 4, without its pan, and the menu button then
		// opens the level list.
		Host.Click("RestartButton");
		Host.Frame();
		Assert.Equal(4, Application.loadedLevel);
		Assert.False(Find("StartPan").GetComponent<StartPan>().enabled);
		Assert.False(State.isBeforeStart);
		Host.Click("MenuButton");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(MainMenuGUI.GUIStateOptions.Levels, MainMenuGUI.GUIState);
	}

	[Fact]
	public void TriggerBurstsItsTargetAfterTheDelay() {
		State.isRestart = true;
		Play(0, 0);
		Transform box = Find("Destructable").transform, trigger = Find("Trigger").transform;
		Collider inner = PlayerController.instance.transform.Find("PlayerCollider").collider;
		// With the player's inner collider disabled, standing on the trigger does nothing; it
		// fires on the frame the collider is enabled again.
		inner.enabled = false;
		PlayerController.instance.transform.position = new Vector3(-3, -3, 0);
		Host.Frame();
		Assert.True(trigger.renderer.enabled);
		inner.enabled = true;
		Host.Frame();
		Assert.False(trigger.renderer.enabled);
		Assert.True(Sounding("Trigger"));
		// The target is still shown at 0.4 s and gone by 0.6 s. It leaves three pieces that are
		// removed within 5 s.
		Host.Run(.4f);
		Assert.True(box.renderer.enabled);
		Host.Run(.2f);
		Assert.False(box.renderer.enabled || box.collider.enabled);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(DestroyOnBecameInvisible)).Length);
		Host.Run(5);
		Assert.Empty(Object.FindObjectsOfType(typeof(DestroyOnBecameInvisible)));

		// Two extra trigger objects, each with two child renderers, are made at x -20 and 20.
		// After 0.2 s only the one at 20 remains, listed after the level's own trigger.
		foreach (int x in new[] { -20, 20 }) {
			Transform t = new GameObject("Loose" + x).transform;
			for (int i = 0; i < 2; i++) new GameObject().AddComponent<MeshRenderer>().transform.parent = t;
			t.gameObject.AddComponent<TriggerController>();
			t.position = new Vector3(x, 0, 0);
		}
		Host.Run(.2f);
		Assert.Equal(new[] { "Trigger", "Loose20" }, System.Array.ConvertAll(Object.FindObjectsOfType(typeof(TriggerController)), c => c.name));
	}

	[Fact]
	public void CubesBecomeWallsAndAsteroidPlanes() {
		Play(0, 0);
		ConvertCubesToWalls walls = Find("Walls").GetComponent<ConvertCubesToWalls>();
		BarrierController[] cubes = Object.FindObjectsOfType(typeof(BarrierController)) as BarrierController[];
		Renderer wall = cubes[0].renderer, rock = cubes[1].renderer;
		// The wall cube's mesh gets three submeshes: the wall material plus the end material on
		// both ends. Its collider is 6 by 1 while its scale is one.
		Assert.Equal(3, wall.GetComponent<MeshFilter>().mesh.subMeshCount);
		Assert.Equal(new[] { walls.wallMaterial, walls.endMaterial, walls.endMaterial }, wall.materials);
		Assert.Equal(new Vector3(6, 1, 0), wall.GetComponent<BoxCollider>().size);
		Assert.Equal(Vector3.one, wall.transform.localScale);
		// The asteroid cube becomes one submesh with the asteroid material and a 2 by 2 collider.
		Assert.Equal(1, rock.GetComponent<MeshFilter>().mesh.subMeshCount);
		Assert.Same(walls.asteroidMaterial, rock.material);
		Assert.Equal(new Vector3(2, 2, 0), rock.GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void AsteroidsSpinAndTheTutorialOneSetsOffOnce() {
		State.isRestart = true;
		Play(0, 0);
		Transform rock = Find("Asteroid").transform;
		Host.Run(1);
		// The asteroid spins but stays still until the player first moves. Its velocity is then
		// set once and does not follow the player's later velocity.
		Assert.NotEqual(0, rock.eulerAngles.z);
		Assert.Equal(Vector3.zero, rock.rigidbody.velocity);
		PlayerController.instance.rigidbody.velocity = new Vector3(4, 0, 0);
		Host.Frame();
		PlayerController.instance.rigidbody.velocity = Vector3.right;
		Host.Frame();
		Assert.Equal(new Vector3(4, -1.732051f, 0), rock.rigidbody.velocity);
		// After 5 s the asteroid is destroyed and the lives are still 3.
		Host.Run(5);
		Assert.False(rock);
		Assert.Equal(3, ScoreController.instance.Lives);

		// With a position already recorded, the tutorial asteroid does not set off again.
		State.LastPlayerPositions.Add(Vector3.zero);
		Play(0, 0);
		PlayerController.instance.rigidbody.velocity = Vector3.right;
		Host.Frame();
		Assert.Equal(Vector3.zero, Find("Asteroid").transform.rigidbody.velocity);
	}

	[Fact]
	public void LostPlayerReturnsAndTheGuideShowsItsPathAndArcs() {
		State.isRestart = true;
		Play(0, 0);
		PlayerController player = PlayerController.instance;
		Behaviour text = Find("GuideText").transform.guiText;
		Assert.False(text.enabled);
		// A downward 300-pixel drag gives a launch angle of π/2, and the guide text stays hidden
		// while the player flies.
		Launch(0, -300);
		Host.Frame();
		Assert.False(player.Stationary || player.IsAtStart() || text.enabled);
		Assert.Equal(Mathf.PI / 2, State.lastLaunchAngle, 3);
		// Within 2 s the lost player is back at its start and stationary, and the guide text
		// shows.
		Host.Run(2);
		Assert.True(player.Stationary && player.IsAtStart() && text.enabled);
		Assert.Equal("Bar", Host.Drawn[0].what);
		// The dot's matrix changes from one frame to the next while it keeps the same material.
		float dot = Drawn("Dot").matrix.m13;
		Material material = Drawn("Dot").material;
		Host.Frame();
		Assert.NotEqual(dot, Drawn("Dot").matrix.m13);
		Assert.Same(material, Drawn("Dot").material);

		int count = State.LastPlayerPositions.Count;
		Host.Drawn.Clear();
		State.DrawLastPositions(3, Matrix4x4.identity);
		// The first drawing is the extra item, and dots fall at positions 3, 13, 23 and so on
		// below the count: 40 positions give (40 + 6) / 10 = 4 dots.
		Assert.Equal((count + 6) / 10, Host.Drawn.Count - 1);
		// Alpha falls with each dot: with 40 positions the first gets 1 - 3/40 = 0.925 and the
		// second 1 - 13/40 = 0.675.
		for (int i = 1; i < Host.Drawn.Count; i++) Assert.Equal(1 - (10 * i - 7f) / count, Host.Drawn[i].material.color.a, 3);
		State.ShowPath = false;
		Host.Frame();
		Assert.Null(Drawn("Dot"));

		// An arc of 1 to 1 has 240 triangle indices and one of 1 to 9 has 264. Vertex 36 of the
		// latter lies on the unit circle at 1.8π, at z -0.1.
		Assert.Equal(240, State.CreateArc(1, 1, 10).triangles.Length);
		Mesh full = State.CreateArc(1, 9, 10);
		Assert.Equal(264, full.triangles.Length);
		Assert.Equal(new Vector3(Mathf.Sin(1.8f * Mathf.PI), Mathf.Cos(1.8f * Mathf.PI), -.1f), full.vertices[36]);
	}
}
