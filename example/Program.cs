// The host's part of the engine: loads scene 0, then runs one command a line from standard input and prints what the
// screen shows after it, until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Register();
		Host.Load(0);
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null) {
			int logged = Host.Log.Count;
			string[] words = line.Trim().Split(' ', 2);
			switch (words[0]) {
			case "wait":
				Host.Run(Number(words[1]));
				break;
			case "click":
				Host.Click(words[1]);
				break;
			case "tap":
				string[] point = words[1].Split(' ');
				Host.MouseDown(Number(point[0]), Number(point[1]));
				Host.MouseUp(Number(point[0]), Number(point[1]));
				break;
			case "drag":
				float dx = Number(words[1]);
				Host.MouseDown(Screen.width / 2, Screen.height / 2);
				for (int i = 1; i <= 15; i++) {
					Host.MouseMove(Screen.width / 2 + dx * i / 15, Screen.height / 2);
				}
				Host.MouseUp(Screen.width / 2 + dx, Screen.height / 2);
				break;
			case "key":
				Host.Key(words[1]);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
			Console.WriteLine("scene " + Application.loadedLevel + " " + Host.Scenes[Application.loadedLevel].name);
			foreach (Host.Drawing drawing in Host.Drawn) {
				Console.WriteLine(drawing);
			}
			foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)) as TextMesh[]) {
				if (!string.IsNullOrEmpty(text.text) && text.renderer.isVisible) {
					Console.WriteLine("text " + text.name + ": " + text.text);
				}
			}
			if (SoundController.instance && SoundController.instance.MusicTrack.isPlaying) {
				Console.WriteLine("music " + SoundController.instance.MusicTrack.clip.name);
			}
			for (int i = logged; i < Host.Log.Count; i++) {
				Console.WriteLine(Host.Log[i]);
			}
		}
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
