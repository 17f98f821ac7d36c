// Stand-in for the game engine (not the engine itself): immediate GUI (recorded, not painted), input and screen.
using System;

namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		static bool Draw(string kind, Rect r, string what) {
			Host.Drawn.Add(new Host.Drawing { kind = kind, rect = r, what = what });
			// Like the engine's hot control: the press and the release are both inside it.
			return Host.up && r.Contains(Host.mouse) && r.Contains(Host.pressPoint);
		}
		public static bool Button(Rect r, string text, GUIStyle style = null) => Button(r, text, null, style);
		public static bool Button(Rect r, Texture image, GUIStyle style = null) => Button(r, null, image, style);
		static bool Button(Rect r, string text, Texture image, GUIStyle style) =>
			Draw("button", r, !string.IsNullOrEmpty(text) ? text : image ? image.name : style != null ? style.name : "button");
		public static void Label(Rect r, string text, GUIStyle style = null) => Draw("label", r, text);
		public static void DrawTexture(Rect r, Texture image) => Draw("texture", r, image ? image.name : "");
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) => Draw("toggle", r, (text + (value ? " on" : " off")).Trim()) != value;
	}

	public class GUISkin : Object {
		public Font font;
	}
	public class Font : Object { }
	[Serializable]
	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), onNormal = new GUIStyleState();
	}
	[Serializable]
	public class GUIStyleState {
		public Texture2D background;
	}

	public class Event {
		public static Event current = new Event();
		public Vector2 mousePosition => Host.mouse;
	}

	public static class Input {
		public static bool GetMouseButton(int b) => b == 0 && Host.held;
		public static bool GetMouseButtonDown(int b) => b == 0 && Host.down;
		public static bool GetMouseButtonUp(int b) => b == 0 && Host.up;
		public static bool GetKeyDown(string name) => Host.key == name;
		/// <summary>
		/// Only "Mouse X" moves here, scaled from the last MouseMove step. Every other axis gives
		/// 0, where Unity reads the axes set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string name) => name == "Mouse X" ? Host.dx * .1f : 0;
		public static Vector3 mousePosition => new Vector3(Host.mouse.x, Screen.height - Host.mouse.y, 0);
	}

	public static class Screen {
		public static int width = 1024, height = 600;
	}
}
