// The host's part of the engine: loads scene 0, then runs one command a line from standard input and prints what the
// screen shows after it, until the input ends or the game quits. A command it cannot carry out prints what was wrong.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Quit is checked before each read, so once a command quits the game no further line is read.
/// </summary>
public static class Program {
	public static void Main() {
		Scenes.Register();
		Host.Load(0);
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null) {
			// The log size before the command lets Show print only the entries this command added.
			int logged = Host.Log.Count;
			// Splitting into at most two parts keeps the rest whole, so "click Play Button" gives
			// the command "click" and the name "Play Button"; an empty line gives the command "",
			// which is reported as unknown.
			string[] words = line.Trim().Split(' ', 2);
			string error = Run(words[0], words.Length > 1 ? words[1].Trim() : "");
			if (error != null) {
				Console.WriteLine(error);
				continue;
			}
			Show(logged);
		}
	}

	// Carries out one command; returns what was wrong with it, or null.
	static string Run(string command, string rest) {
		// Parsed for every command, even those that take no numbers; null as soon as one word
		// fails, and an empty array when there are no words.
		float[] numbers = Numbers(rest);
		switch (command) {
		case "wait":
			if (numbers == null || numbers.Length != 1) {
				return "wait needs a number of seconds";
			}
			Host.Run(numbers[0]);
			return null;
		case "click":
			// The name must match some Transform's name exactly, case included, before anything is
			// sent to the host.
			if (!Array.Exists(UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == rest)) {
				return "no object named \"" + rest + "\"";
			}
			Host.Click(rest);
			return null;
		case "tap":
			if (numbers == null || numbers.Length != 2) {
				return "tap needs two numbers: X Y";
			}
			Host.MouseDown(numbers[0], numbers[1]);
			Host.MouseUp(numbers[0], numbers[1]);
			return null;
		case "drag":
			if (numbers == null || numbers.Length < 1 || numbers.Length > 2) {
				return "drag needs one or two numbers: DX [DY]";
			}
			// DY defaults to 0, so "drag 30" moves 30 pixels straight right.
			float dx = numbers[0], dy = numbers.Length > 1 ? numbers[1] : 0;
			Host.MouseDown(Screen.width / 2, Screen.height / 2);
			// Fifteen equal steps from the screen centre: with DX 30 each step adds 2 pixels, and
			// the last step already reaches the full offset where the release happens.
			for (int i = 1; i <= 15; i++) {
				Host.MouseMove(Screen.width / 2 + dx * i / 15, Screen.height / 2 + dy * i / 15);
			}
			Host.MouseUp(Screen.width / 2 + dx, Screen.height / 2 + dy);
			return null;
		case "key":
			if (rest == "") {
				return "key needs a name";
			}
			Host.Key(rest);
			return null;
		}
		return "unknown command: " + command;
	}

	static void Show(int logged) {
		// The scene's name is looked up by the loaded index in the host's list.
		Console.WriteLine("scene " + Application.loadedLevel + " " + Host.Scenes[Application.loadedLevel].name);
		Camera camera = Camera.mainCamera;
		// Without a main camera no camera line is printed.
		if (camera) {
			Console.WriteLine("camera " + Point(camera.transform.position) + " size " + Number(camera.orthographicSize));
		}
		foreach (Host.Drawing drawing in Host.Drawn) {
			Console.WriteLine(drawing);
		}
		// A trail and a mesh on one object show the same bounds: the line is printed once.
		List<string> objects = new List<string>();
		foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)) as Renderer[]) {
			if (!renderer.isVisible) {
				continue;
			}
			Bounds bounds = renderer.bounds;
			// Only x and y of the centre and size are printed, each with one decimal.
			string shown = "object " + renderer.name + " " + Point(bounds.center) + "," + Point(bounds.size);
			if (!objects.Contains(shown)) {
				objects.Add(shown);
				Console.WriteLine(shown);
			}
		}
		foreach (GUITexture image in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)) as GUITexture[]) {
			// The inset is printed in whole pixels, rounded by Pixels.
			if (image.enabled && image.texture) {
				Rect r = image.pixelInset;
				Console.WriteLine("image " + image.texture.name + " " + Pixels(r.x) + "," + Pixels(r.y) + "," + Pixels(r.width) + "," + Pixels(r.height) + " alpha " + Number(image.color.a));
			}
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)) as TextMesh[]) {
			if (!string.IsNullOrEmpty(text.text) && text.renderer.isVisible) {
				Console.WriteLine("text " + text.name + ": " + text.text);
			}
		}
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)) as GUIText[]) {
			if (text.enabled && !string.IsNullOrEmpty(text.text)) {
				Console.WriteLine("text " + text.name + ": " + text.text);
			}
		}
		if (SoundController.instance && SoundController.instance.MusicTrack.isPlaying) {
			Console.WriteLine("music " + SoundController.instance.MusicTrack.clip.name);
		}
		// Log lines from before this command are not repeated.
		for (int i = logged; i < Host.Log.Count; i++) {
			Console.WriteLine(Host.Log[i]);
		}
	}

	// The words as numbers, or null if one is not a number.
	static float[] Numbers(string text) {
		// Empty text gives an empty array, so "wait" alone fails the length check instead of the
		// parse.
		string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = new float[words.Length];
		for (int i = 0; i < words.Length; i++) {
			// Invariant culture makes "1.5" parse on any system locale, while "1,5" fails and
			// makes the whole result null.
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])) {
				return null;
			}
		}
		return numbers;
	}

	static string Point(Vector3 p) {
		return Number(p.x) + "," + Number(p.y);
	}

	static string Number(float f) {
		// One decimal with invariant culture, so 3 prints as "3.0" and never with a comma.
		return f.ToString("0.0", CultureInfo.InvariantCulture);
	}

	static string Pixels(float f) {
		// Math.Round rounds halves to the even neighbour, so 2.5 prints "2" and 3.5 prints "4".
		return Math.Round(f).ToString(CultureInfo.InvariantCulture);
	}
}
