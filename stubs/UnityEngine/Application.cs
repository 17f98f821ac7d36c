// Stand-in for the game engine (not the engine itself): application, time, log, saved preferences, text and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Application {
		public static void LoadLevel(int index) => Host.load = index;
		public static void LoadLevel(string name) => Host.load = Host.Scenes.FindIndex(s => s.name == name);
		public static int loadedLevel => Host.level;
		public static int levelCount => Host.Scenes.Count;
		public static void Quit() {
			Host.Quit = true;
			Host.Log.Add("quit");
		}
		public static void OpenURL(string url) => Host.Log.Add("url " + url);
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) + "/game-scripts").FullName;
		/// <summary>
		/// Unlike Unity, which reports the device's language, this stub reads the first two letters
		/// of LANG and treats anything unknown as English.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "") + "  ";
				int i = Array.IndexOf(new[] { "en", "fr", "de", "es", "it", "pt", "ru", "zh", "ko", "ja" }, lang.Substring(0, 2).ToLowerInvariant());
				return i < 0 ? SystemLanguage.English : (SystemLanguage)i;
			}
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad => time - Host.levelStart;
	}

	public static class Debug {
		/// <summary>
		/// Messages go to the host's log list, which Program prints after each command, instead of
		/// to Unity's console.
		/// </summary>
		public static void Log(object message) => Host.Log.Add(message?.ToString());
	}

	// Ints are kept as "i<number>", strings as "s<text>", all in one JSON file.
	public static class PlayerPrefs {
		static Dictionary<string, string> all;
		static string File => Application.persistentDataPath + "/PlayerPrefs.json";
		static Dictionary<string, string> All => all ??= System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
		static string Get(string key, char kind) => All.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(1) : null;
		/// <summary>
		/// Every set writes the file at once, whereas Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, string value) {
			All[key] = value;
			Save();
		}
		public static int GetInt(string key, int value = 0) => int.TryParse(Get(key, 'i'), out var v) ? v : value;
		public static void SetInt(string key, int value) => Set(key, "i" + value);
		public static string GetString(string key, string value = "") => Get(key, 's') ?? value;
		public static void SetString(string key, string value) => Set(key, "s" + value);
		public static bool HasKey(string key) => All.ContainsKey(key);
		public static void DeleteAll() {
			All.Clear();
			Save();
		}
		public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(All));
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1, time;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = enabled && gameObject.active && clip;
		public void Pause() => isPlaying = false;
		public void Stop() {
			isPlaying = false;
			time = 0;
		}
		internal override void Toggle(bool on) {
			if (!on) Stop();
		}
		internal void Advance() {
			if (!isPlaying || !clip) return;
			time += Time.deltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length;
			else Stop();
		}
	}
}
