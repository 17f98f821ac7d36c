// Stand-in for the game engine (not the engine itself): the driver that loads scenes, runs frames and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public class Scene {
			public string name;
			public Action build;
			public Scene(string name, Action build) {
				this.name = name;
				this.build = build;
			}
		}
		public static List<Scene> Scenes = new List<Scene>();

		public class Drawing {
			public string kind, what;
			public Rect rect;
			public Matrix4x4 matrix;
			public Material material;
			public override string ToString() => kind == "mesh" ? "mesh " + what : $"{kind} {R(rect.x)},{R(rect.y)},{R(rect.width)},{R(rect.height)} {what}";
			static int R(float f) => (int)MathF.Round(f);
		}
		public static List<Drawing> Drawn = new List<Drawing>();
		public static List<string> Log = new List<string>();
		public static bool Quit;

		internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objs = new List<GameObject>(), pending = new List<GameObject>();
		internal static List<Object> dq = new List<Object>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static bool building, down, held, up;
		internal static int load = -1, level, frame;
		internal static float levelStart, dx;
		internal static Vector2 mouse, pressPoint;
		internal static string key;
		static GameObject hover, last, pressed;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static List<Component> Comps() => objs.ToArray().SelectMany(g => g.comps.ToArray()).ToList();

		// Awake once when first active, then OnEnable/OnDisable whenever a component's effective state changes.
		internal static void Refresh(GameObject g, bool deep) {
			if (building) return;
			foreach (var c in g.comps.ToArray()) {
				if (c.waking) continue;
				if (g.active && !c.awoken && !c.dead) {
					c.awoken = c.waking = true;
					(c as MonoBehaviour)?.Call("Awake");
					c.waking = false;
				}
				bool want = c.awoken && g.active && c.On && !c.dead;
				if (want != c.on) {
					c.on = want;
					c.Toggle(want);
				}
			}
			if (deep) foreach (var t in g.transform.kids.ToArray()) Refresh(t.gameObject, true);
		}

		static IEnumerable<GameObject> Tree(GameObject g) => g.transform.kids.SelectMany(k => Tree(k.gameObject)).Prepend(g);

		static void Kill(GameObject g) {
			if (g.dead) return;
			var tree = Tree(g).ToList();
			foreach (var x in tree) {
				x.dead = true;
				x.comps.ForEach(c => c.dead = true);
			}
			Refresh(g, true);
			g.transform.par?.kids.Remove(g.transform);
			objs.RemoveAll(tree.Contains);
		}

		public static void Load(int index) {
			foreach (var g in objs.ToArray()) if (!g.transform.par && !g.keep) Kill(g);
			level = index;
			levelStart = Time.time;
			Drawn.Clear();
			building = true;
			Scenes[index].build();
			building = false;
			var made = pending.ToArray();
			pending.Clear();
			foreach (var g in made) Refresh(g, false);
			foreach (var c in Comps()) if (c is MonoBehaviour m && m.awoken && !m.dead) m.Call("OnLevelWasLoaded", index);
		}

		public static void Frame(float dt = 1f / 30f) {
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Drawn.Clear();
			// No FixedUpdate or LateUpdate is ever called in this stub, unlike Unity.
			foreach (var c in Comps()) if (c is MonoBehaviour m && m.on && !m.started) {
				m.started = true;
				m.Call("Start");
			}
			Physics();
			foreach (var c in Comps()) if (c is MonoBehaviour m && m.on && m.started) m.Call("Update");
			foreach (var co in cos.ToArray()) {
				if (!co.o || !co.o.gameObject.active) cos.Remove(co);
				else if (co.frame < frame && Time.time >= co.until && !co.Step()) cos.Remove(co);
			}
			if (down) pressed = hover;
			if (last && last != hover) last.transform.SendMessage("OnMouseExit");
			last = hover;
			if (hover && hover.active) {
				hover.transform.SendMessage("OnMouseOver");
				if (up && pressed == hover) hover.transform.SendMessage("OnMouseUpAsButton");
			}
			// OnGUI runs once a frame here; Unity calls it once per GUI event, often more than
			// once a frame.
			foreach (var c in Comps()) if (c is MonoBehaviour m && m.on) m.Call("OnGUI");
			var cams = Comps().OfType<Camera>().Where(c => c.enabled && c.gameObject.active).ToList();
			foreach (var r in Comps().OfType<Renderer>()) {
				bool live = r.enabled && r.gameObject.active, vis = live && cams.Any(c => Sees(c, r.bounds));
				if (vis == r.isVisible) continue;
				r.isVisible = vis;
				if (live) r.SendMessage(vis ? "OnBecameVisible" : "OnBecameInvisible");
			}
			foreach (var c in Comps()) (c as AudioSource)?.Advance();
			while (dq.Count > 0) {
				Object o = dq[0];
				dq.RemoveAt(0);
				if (o is GameObject g) Kill(g);
				else if (o is Component c) {
					if (c is Transform || c.dead) continue;
					c.dead = true;
					Refresh(c.gameObject, false);
					c.gameObject.comps.Remove(c);
				} else o.dead = true;
			}
			if (load >= 0) {
				int i = load;
				load = -1;
				Load(i);
			}
		}

		static bool Live(Collider c) => c.enabled && c.gameObject.active;
		/// <summary>
		/// Bodies move by velocity alone, with no gravity or solid collisions, and triggers overlap
		/// on x and y only; OnTriggerStay and OnTriggerExit are never sent, unlike Unity.
		/// </summary>
		static void Physics() {
			var all = Comps();
			foreach (var r in all.OfType<Rigidbody>()) if (r.gameObject.active) r.transform.position += r.velocity * Time.deltaTime;
			var cs = all.OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++) for (int j = i + 1; j < cs.Count; j++) {
				Collider a = cs[i], b = cs[j];
				if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Live(a) || !Live(b)) continue;
				Vector3 d = (a.transform.position - b.transform.position).Abs(), h = a.Half + b.Half;
				if (d.x > h.x || d.y > h.y || !now.Add((a, b)) || touching.Contains((a, b))) continue;
				a.SendMessage("OnTriggerEnter", b);
				b.SendMessage("OnTriggerEnter", a);
			}
			touching = now;
		}

		static bool Sees(Camera c, Bounds b) {
			Vector3 d = (c.transform.position - b.center).Abs();
			return d.x <= c.orthographicSize * c.aspect + b.extents.x && d.y <= c.orthographicSize + b.extents.y;
		}

		public static void Run(float seconds) {
			for (int i = (int)MathF.Round(seconds * 30); i > 0; i--) Frame();
		}
		public static void MouseDown(float x, float y) {
			mouse = pressPoint = new Vector2(x, y);
			down = held = true;
			Frame();
			down = false;
		}
		public static void MouseMove(float x, float y) {
			dx = x - mouse.x;
			mouse = new Vector2(x, y);
			held = true;
			Frame();
			dx = 0;
		}
		public static void MouseUp(float x, float y) {
			mouse = new Vector2(x, y);
			held = false;
			up = true;
			Frame();
			up = false;
		}
		// The mouse goes to where a camera that sees the object shows it (off screen if none does).
		public static void Click(string name) {
			hover = objs.First(g => g.active && g.name == name);
			Vector3 p = hover.transform.position;
			Camera c = Comps().OfType<Camera>().FirstOrDefault(k => k.enabled && k.gameObject.active && Sees(k, new Bounds(p, Vector3.zero)));
			Vector3 d = c ? (p - c.transform.position) * (Screen.height / 2f / c.orthographicSize) : Vector3.one * -1e4f;
			MouseDown(Screen.width / 2f + d.x, Screen.height / 2f - d.y);
			MouseUp(mouse.x, mouse.y);
			hover = null;
		}
		public static void Key(string name) {
			key = name;
			Frame();
			key = null;
		}

		public static void Reset() {
			foreach (var g in objs) {
				g.dead = true;
				g.comps.ForEach(c => c.dead = true);
			}
			objs.Clear(); pending.Clear(); dq.Clear(); cos.Clear(); touching.Clear(); Log.Clear(); Drawn.Clear();
			Quit = building = down = held = up = false;
			hover = last = pressed = null;
			key = null;
			mouse = pressPoint = default;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = levelStart = dx = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			Screen.width = 1024;
			Screen.height = 600;
			level = 0;
			load = -1;
			GUI.color = Color.white;
		}
	}
}
