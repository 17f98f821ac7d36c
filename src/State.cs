/*
 * Holds the game's global static state: the physics constant, pause and restart flags, the
 * player's last path, language, scores, and the shared meshes and materials. It also drives level
 * flow. LoadNextLevel, SkipLevel, RestartLevel and LoadMainMenu reset the per-level state and load
 * scenes, and SaveLevel records a better score, updates achievements and writes the level file.
 * Drawing helpers render the last path as fading dots and build arc meshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class State : MonoBehaviour 
{
	public static float G = 1;
	public static int LevelsPerGroup = 25;
	public static int NumberOfGroups;

	public static List<Vector3> LastPlayerPositions = new List<Vector3>();
	public static Vector3 LastLaunchVector;
	public static float lastLaunchAngle =0;
	public static bool isPaused = false;
	public static bool isBeforeStart = true;
	public static bool ShowPath = true;
	public static bool audioOn=true;
	public static bool musicOn=true;

	public static bool isRestart = false;
	
	public static bool CutScenePlaying = false;
	
	public static Mesh DotMesh;
	public static Mesh LineMesh;
	public static Mesh BarMesh;

	public static Material DotMaterial;
	public static Material LineMaterial;
	static List<Material> DotMaterials = new List<Material>();

	public static System.DateTime LastSkipTime;

	#region Language
	/// <summary>
	/// Each entry's index is the value saved under the Language preference, and it matches the
	/// entry's position in this array.
	/// </summary>
	public static Language[] Languages =
	{
		new Language(SystemLanguage.English,"English","English",0),
		new Language(SystemLanguage.French,"French","Francais",1),
		new Language(SystemLanguage.German,"Greman","Deutsch",2),
		new Language(SystemLanguage.Spanish,"Spanish","Español",3),
		new Language(SystemLanguage.Italian,"Italian","Italiano",4),
		new Language(SystemLanguage.Portuguese,"Portuguese","Português",5),
		new Language(SystemLanguage.Russian,"Russian","Ру́сский",6),
		new Language(SystemLanguage.Chinese,"Simplified Chinese","简体字",7),
		new Language(SystemLanguage.Korean,"Korean","한국어",8),
		new Language(SystemLanguage.Japanese,"Japanese","日本語",9)
	};

	private static Language currentLanguage = Languages[0];

	public static Language CurrentLanguage
	{
		get{return currentLanguage;}
		set
		{ 
			currentLanguage = value;
			PlayerPrefs.SetInt("Language",value.index);
		}
	}

	#endregion
	public static bool showPath 
	{
		get {
			return ShowPath;	
		}
		set {
			ShowPath = value;
		}
	}


	public static int TotalScore = 0;
	public static float CurrentLevelTime = 0;
	public static float SessionStartTime;
	public static float SessionLevelsPlayed;
	public static float TotalPlayTime;
	public static float TotalLevelsCompleted;

	public static PlayerController.Characters Character = PlayerController.Characters.TB;

	public static void LoadNextLevel()
	{
		SaveLevel();
		LastPlayerPositions = new List<Vector3>();
		isRestart = false;

		// The game returns to the group menu, after unlocking the next group, when this is the
		// group's level returned for index -1 or when the next level needs more total score than
		// the player has. Otherwise it loads the next scene, wrapping to scene 0 after the last
		// one.
		if(Application.loadedLevel == MainMenuGUI.GetLevelData(MainMenuGUI.CurrentLevelGroup,-1).LevelNumber ||
			MainMenuGUI.GetLevelData(Application.loadedLevel+1).ScoreRequirement > State.TotalScore)
		{
			State.UnlockNextGroup();
			LoadMainMenu(false, MainMenuGUI.GUIStateOptions.Groups);
		}
		else
		{
			Application.LoadLevel((Application.loadedLevel + 1)%Application.levelCount);
		}
	}

	public static void SkipLevel()
	{
		// A skipped level is saved with score 0, so it never raises the stored score. The skip
		// time is stored as text in PlayerPrefs.
		ScoreController.instance.Score = 0;
		LastSkipTime = System.DateTime.UtcNow;
		PlayerPrefs.SetString("LastSkip",LastSkipTime.ToString());
		LoadNextLevel();
	}
	
	public static void RestartLevel()
	{
		isPaused = false;
		// isRestart tells StartPan to leave out the intro on the reloaded scene.
		isRestart  = true;
		Application.LoadLevel(Application.loadedLevel);
		LastPlayerPositions = new List<Vector3>();
	}
	
	public static void LoadMainMenu(bool save = false, MainMenuGUI.GUIStateOptions GUIState = MainMenuGUI.GUIStateOptions.Levels)
	{
		if(save) SaveLevel();

		isPaused = false;
		isRestart = false;
		
		// Resets the time scale in case the game was slowed or frozen, then stops all audio before
		// the menu scene loads.
		Time.timeScale = 1;
		
		LastPlayerPositions = new List<Vector3>();
		
		SoundController.instance.StopTrack();
		SoundController.instance.StopAllClips();

		Resources.UnloadUnusedAssets();

		MainMenuGUI.GUIState = GUIState;

		Application.LoadLevel("MainMenu");
	}

	public static void SaveLevel()
	{
		try
		{
			// The level's place in its group is its scene number minus the scene number of the
			// group's first level.
			CurrentLevelTime = 0;
			MenuGUIObjects.LevelData CurrentLevel = MainMenuGUI.GetLevelData(MainMenuGUI.CurrentLevelGroup,(Application.loadedLevel-MainMenuGUI.GetLevelData(MainMenuGUI.CurrentLevelGroup,0).LevelNumber));

			// A negative stored score marks a level never completed before.
			if(CurrentLevel.Score<0 && MainMenuGUI.CurrentLevelGroup == 0)	AchivementsHandler.instance.IncrementAchievement("Welcome to the Gravity Badgers",1,false);

			if(ScoreController.instance.Score > CurrentLevel.Score)
			{
				// A never-completed level counts from 0, so a first clear with score 2 adds 2.
				// Improving a stored 1 to 3 adds the difference of 2 to the counting achievements
				// and TotalScore.
				if(CurrentLevel.Score <0)CurrentLevel.Score = 0;

				AchivementsHandler.instance.IncrementAchievement("Gravity Badger Captain",ScoreController.instance.Score-CurrentLevel.Score,true);
				AchivementsHandler.instance.IncrementAchievement("Gravity Badger Colonel",ScoreController.instance.Score-CurrentLevel.Score,true);
				AchivementsHandler.instance.IncrementAchievement("Gravity Badger Commander",ScoreController.instance.Score-CurrentLevel.Score,true);

				if(ScoreController.instance.Score == 3) 			AchivementsHandler.instance.UnlockAchivement("Badger of Honour");
						
				if(ScoreController.instance.isBoss)
				{

					switch(MainMenuGUI.CurrentLevelGroup)
					{
					case 1:AchivementsHandler.instance.UnlockAchivement("Opened up a whole can of worms");
						if(ScoreController.instance.Score == 3)AchivementsHandler.instance.UnlockAchivement("Come at me Badger!");
						break;
					case 2:AchivementsHandler.instance.UnlockAchivement("Won't worm your way out of this one");
						if(ScoreController.instance.Score == 3)AchivementsHandler.instance.UnlockAchivement("Who are you calling a skunk?");
						break;
					case 3:AchivementsHandler.instance.UnlockAchivement("You spineless coward!");
						if(ScoreController.instance.Score == 3)AchivementsHandler.instance.UnlockAchivement("Setting you up for a fall");
						break;
					case 4:AchivementsHandler.instance.UnlockAchivement("Let's finish this worm");
						if(ScoreController.instance.Score == 3)AchivementsHandler.instance.UnlockAchivement("Honey Badger don't give a...");
						break;
					}
				}
				State.TotalScore += ScoreController.instance.Score-CurrentLevel.Score;
				CurrentLevel.Score = ScoreController.instance.Score;
				MainMenuGUI.Levels.Save(Application.persistentDataPath+"/Levels.xml");
			}	
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	public static void SyncSteamCloud()
	{
		Debug.Log("sync");
	}

	/// <summary>
	/// Exports the given registry key to a .reg file in the persistent data folder with regedit,
	/// waits for it to exit, and opens the file for reading. It returns null if no file was
	/// written.
	/// </summary>
	static System.IO.FileStream GetRegEntry()
	{
		string key = "HKEY_CURRENT_USER\\Software\\DrabeLia\\Gravity Badgers";
		string saveFile = Application.persistentDataPath + "\\PlayerPrefs.reg";

		Debug.Log(key);
		Debug.Log(saveFile.Replace('/','\\'));

		System.Diagnostics.Process p = new System.Diagnostics.Process();
		try
		{
			p.StartInfo.FileName = "regedit.exe";
			p.StartInfo.UseShellExecute = false;

			p = System.Diagnostics.Process.Start("regedit.exe", "/e \"" + saveFile.Replace('/','\\') + "\" \"" + key + "\"");
			if (p != null) p.WaitForExit();
		}
		finally
		{
			if (p != null) p.Dispose();
		}
		Debug.Log("done");

		if (System.IO.File.Exists(saveFile))
		{
			Debug.Log("it worked");
			return System.IO.File.OpenRead(saveFile);
		}
		return null;
	}

	public static void UnlockNextGroup()
	{
		
		// The group after the last one is null, so the index still advances but nothing is
		// unlocked. An unpurchased group stays locked.
		MenuGUIObjects.LevelGroup lg = MainMenuGUI.CurrentLevelGroup+1 < State.NumberOfGroups ? MainMenuGUI.GetChapterData(MainMenuGUI.CurrentLevelGroup+1) : null;
		if(lg != null && lg.LockState != MenuGUIObjects.LevelGroup.LockStates.unpurchased)
		{
			lg.LockState = MenuGUIObjects.LevelGroup.LockStates.unlocked;
			MainMenuGUI.Levels.Save(Application.persistentDataPath+"/Levels.xml");
		}

		MainMenuGUI.CurrentLevelGroup++;

	}
	
	public static void DrawLastPositions(int start,Matrix4x4 GuideMatrix)
	{

		if(showPath)
		{
			if(LastPlayerPositions.Count>2)
			{
				// The launch marker sits at the first recorded position, with lastLaunchAngle used
				// as its z rotation in radians.
				Graphics.DrawMesh(BarMesh,(LastPlayerPositions[0])+Vector3.back*9.5f,Quaternion.EulerAngles(0,0,lastLaunchAngle),LineMaterial,0);
			}
			// Only every tenth position is drawn, starting at start % 10, so a changing start
			// makes the dots appear to move along the path.
			for (int i = start%10; i < LastPlayerPositions.Count; i+=10) 
			{
				// A material per dot lets each one take its own alpha; each is made once and reused.
				if(DotMaterials.Count <= i/10) DotMaterials.Add(new Material(DotMaterial));
				Material Mat = DotMaterials[i/10];
				Color c = Mat.color;
				// Alpha and size fall along the path: with 100 positions, the dot at 50 has alpha
				// 0.5 and scale 0.1.
				c.a = (1-(float)i/LastPlayerPositions.Count);
				Mat.color=c;
				
				Matrix4x4 Matx = Matrix4x4.TRS((LastPlayerPositions[i])+ Vector3.back*9.5f,Quaternion.identity,Vector3.one*0.2f*c.a);

				Graphics.DrawMesh(
					DotMesh,
					Matx,
					Mat,
					0);
			}
		}
	}

	/// <summary>
	/// Builds a thin arc band as a mesh. An arc longer than the circumference is clamped to a full
	/// circle, which also closes the ring.
	/// </summary>
	public static Mesh CreateArc(float Radius, float ArcLength, int Segments)
	{
		bool full = false;
		if(ArcLength>(Radius*2)*Mathf.PI)
		{
			ArcLength = (Radius*2)*Mathf.PI;
			full = true;
		}

		// Arc length divided by radius gives the angle in radians. Radius 2, arc 2π and 8 segments
		// give π/8 per step, which is a half circle.
		float segmentLength = ArcLength/(Radius*Segments);
		float currentRadians = 0;
		 
		
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[Segments*4];
		Vector2[] uv = new Vector2[Segments*4];
		int[] triangles = new int[Segments * 3 * 8 + (full? 3*8 : 0)];
		
		try{
			for(int i =0;i<Segments;i++)
			{

				int j = i*4;
				
				// The middle segment or segments are built wider, 0.15 against 0.05, to mark the
				// midpoint.
				if(i == Mathf.FloorToInt(Segments/2f) || i == Mathf.CeilToInt(Segments/2f))
				{
					// Each segment adds inner and outer vertices at z -0.1 and z 0.1. Angles run
					// clockwise from +y because x uses sine and y uses cosine.
					vertices[j]  = new Vector3(Radius*Mathf.Sin(currentRadians),Radius*Mathf.Cos(currentRadians),-0.1f);
					vertices[j+1]= new Vector3((Radius+0.15f)*Mathf.Sin(currentRadians),(Radius+0.15f)*Mathf.Cos(currentRadians),-0.1f);
					vertices[j+2]= new Vector3((Radius)*Mathf.Sin(currentRadians),(Radius)*Mathf.Cos(currentRadians),0.1f);
					vertices[j+3]= new Vector3((Radius+0.15f)*Mathf.Sin(currentRadians),(Radius+0.15f)*Mathf.Cos(currentRadians),0.1f);
				}
				else
				{
					vertices[j]  = new Vector3(Radius*Mathf.Sin(currentRadians),Radius*Mathf.Cos(currentRadians),-0.1f);
					vertices[j+1]= new Vector3((Radius+0.05f)*Mathf.Sin(currentRadians),(Radius+0.05f)*Mathf.Cos(currentRadians),-0.1f);
					vertices[j+2]= new Vector3((Radius)*Mathf.Sin(currentRadians),(Radius)*Mathf.Cos(currentRadians),0.1f);
					vertices[j+3]= new Vector3((Radius+0.05f)*Mathf.Sin(currentRadians),(Radius+0.05f)*Mathf.Cos(currentRadians),0.1f);
				}


				currentRadians+= segmentLength;

				uv[j] = new Vector2(0,0);
				uv[j+1]= new Vector2(0,1);
				uv[j+2]= new Vector2(1,0);
				uv[j+3]= new Vector2(1,1);
				
				// Segment i fills its 24 triangle slots starting at i*24, joining its four
				// vertices to the previous segment's. The slots of segment 0 stay zero.
				if(i> 0)
				{
					triangles[j*6+0] = j;
					triangles[j*6+1] = j+2;
					triangles[j*6+2] = j-4;
					
					triangles[j*6+3] = j+2;
					triangles[j*6+5] = j-4;
					triangles[j*6+4] = j-2;

					triangles[j*6+6] = j+1;
					triangles[j*6+7] = j+0;
					triangles[j*6+8]= j-3;
					
					triangles[j*6+9] = j+0;
					triangles[j*6+10] = j-4;
					triangles[j*6+11] = j-3;
					
					triangles[j*6+12] = j+1;
					triangles[j*6+13] = j-3;
					triangles[j*6+14]= j-1;
					
					triangles[j*6+15] = j+1;
					triangles[j*6+16] = j-1;
					triangles[j*6+17] = j+3;
					
					triangles[j*6+18] = j-1;
					triangles[j*6+19] = j+2;
					triangles[j*6+20]= j+3;
					
					triangles[j*6+21] = j-1;
					triangles[j*6+23] = j+2;
					triangles[j*6+22]= j-2;
					if(i == Segments-1 && full)
					{
						// In a full circle, the last segment's extra 24 slots join it back to the
						// first segment's vertices 0 to 3.
						triangles[j*6+24] = 0;
						triangles[j*6+25] = j+2;


						triangles[j*6+26] = j;
						triangles[j*6+27] =  j+2;
						triangles[j*6+28] =  0;


						triangles[j*6+29] =  2;
						triangles[j*6+30] = 1;
						triangles[j*6+31]= j;
						
						triangles[j*6+32] = j+1;
						triangles[j*6+33] = 1;
						triangles[j*6+34] = 0;
						
						triangles[j*6+35] = j;
						triangles[j*6+36] =  3;
						triangles[j*6+37] = 1;
						
						triangles[j*6+38] = j+1;
						triangles[j*6+39] = j+3;
						triangles[j*6+40]= 3;
						
						triangles[j*6+41] = j+1;
						triangles[j*6+42] = j+3;
						triangles[j*6+43] =  j+2;
						triangles[j*6+44] = 3;
						
						triangles[j*6+45] = 3;
						triangles[j*6+46] = j+2;
						triangles[j*6+47]= 2;
					}
				}
			}
			
		}
		catch(System.IndexOutOfRangeException e)
		{
			Debug.Log(e.Message);
		}
		
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		mesh.name = "Arc"; 


		return mesh;
		
	}
}

/// <summary>
/// Names one supported language. index is the value written to preferences and must match the
/// entry's position in State.Languages.
/// </summary>
public struct Language
{
	public readonly string EnglishName;
	public readonly string LocalName;
	public readonly SystemLanguage systemLanguage;
	public readonly int index;
	public Language(SystemLanguage systemLanguage,string EnglishName, string LocalName,int index)
	{
		this.EnglishName = EnglishName;
		this.LocalName = LocalName;
		this.systemLanguage = systemLanguage;
		this.index = index;
	}
}
