// Stand-in for the game engine (not the engine itself): objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string n = "";
		internal bool dead;
		public virtual string name { get => n; set => n = value; }
		public static implicit operator bool(Object o) => o is not null && !o.dead;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object o) => Clone(o, null);
		public static Object Instantiate(Object o, Vector3 p, Quaternion r) => Clone(o, t => { t.position = p; t.rotation = r; });
		static Object Clone(Object o, Action<Transform> place) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject g = o as GameObject ?? ((Component)o).gameObject, c = Copy(g, null, map);
			// The clone is always active itself, even when made from an inactive source. Unity
			// keeps the source's active state.
			c.self = true;
			c.transform.lp = g.transform.position;
			c.transform.lr = g.transform.rotation;
			// Every field of each component is copied, private and unserialized ones too. Unity
			// copies only serialized fields.
			foreach (var e in map.ToArray()) if (e.Key is Component k && k is not Transform) Fields(k, e.Value, typeof(Component), map);
			place?.Invoke(c.transform);
			Host.Refresh(c, true);
			return (Object)map[o];
		}
		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map) {
			// Every copy keeps its source's name. Unity adds (Clone) to the root's name.
			var n = new GameObject(g.name) { tag = g.tag, self = g.self };
			Transform t = g.transform, u = n.transform;
			map[g] = n;
			map[t] = u;
			u.lp = t.lp; u.lr = t.lr; u.ls = t.ls;
			if (parent) { u.par = parent; parent.kids.Add(u); }
			foreach (var c in g.comps) if (c is not Transform) {
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.gameObject = n;
				n.comps.Add(k);
				map[c] = k;
			}
			foreach (var k in t.kids) Copy(k.gameObject, u, map);
			return n;
		}
		static void Fields(object from, object to, Type stop, Dictionary<object, object> map) {
			for (var t = from.GetType(); t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(Host.All | BindingFlags.DeclaredOnly)) f.SetValue(to, Dup(f.GetValue(from), map));
		}
		static object Dup(object v, Dictionary<object, object> map) {
			if (v == null || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m) || v is Object) return m ?? v;
			Type t = v.GetType();
			if (t.IsArray) {
				var a = (Array)((Array)v).Clone();
				map[v] = a;
				for (int i = 0; i < a.Length; i++) a.SetValue(Dup(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (var e in (IList)v) l.Add(Dup(e, map));
				return l;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
			var s = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = s;
			Fields(v, s, typeof(object), map);
			return s;
		}

		public static void Destroy(Object o) => Host.dq.Add(o);
		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keep = true;
		public static Object[] FindObjectsOfType(Type type) {
			var l = Host.Comps().Where(c => type.IsInstanceOfType(c) && c.gameObject.active).ToArray();
			var a = Array.CreateInstance(type, l.Length);
			Array.Copy(l, a, l.Length);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Host.objs.Add(this);
			if (Host.building) Host.pending.Add(this);
		}
		public bool active {
			get => !dead && self && (transform.par == null || transform.par.gameObject.active);
			set { self = value; Host.Refresh(this, true); }
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			Fill(c, typeof(Component));
			Host.Refresh(this, false);
			return c;
		}
		// As the engine's serializer leaves a scene's fields: no null style, array, list or serializable class.
		static void Fill(object o, Type stop) {
			for (var t = o.GetType(); t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(Host.All | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					object v = null;
					if (f.GetValue(o) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (ft == typeof(GUIStyle)) v = new GUIStyle { name = f.Name };
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft.IsDefined(typeof(SerializableAttribute), false) && ft.IsClass && !ft.IsAbstract && ft.Assembly != typeof(object).Assembly) {
						v = ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : RuntimeHelpers.GetUninitializedObject(ft);
						Fill(v, typeof(object));
					}
					if (v != null) f.SetValue(o, v);
				}
		}
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public static GameObject FindGameObjectWithTag(string tag) => Host.objs.FirstOrDefault(g => g.active && g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awoken, waking, on, started;
		internal virtual bool On => true;
		internal virtual void Toggle(bool on) { }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.comps.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => gameObject.comps.OfType<T>().ToArray();
		/// <summary>
		/// A name that no component has is ignored silently. Unity's default SendMessage logs an
		/// error when nothing receives it.
		/// </summary>
		public void SendMessage(string name, object arg = null) {
			foreach (var c in gameObject.comps.ToArray()) (c as MonoBehaviour)?.Call(name, arg);
		}
	}

	public class Behaviour : Component {
		bool en = true;
		internal override bool On => en;
		public bool enabled { get => en; set { en = value; Host.Refresh(gameObject, false); } }
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<(Type, string), MethodInfo> found = new Dictionary<(Type, string), MethodInfo>();
		internal override void Toggle(bool on) => Call(on ? "OnEnable" : "OnDisable");
		// Calls the script's own method of that name, private ones too; its exceptions pass through unwrapped.
		internal object Call(string name, object arg = null) {
			var m = Find(name);
			return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
		MethodInfo Find(string name) {
			var key = (GetType(), name);
			if (!found.TryGetValue(key, out var m)) {
				for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(Host.All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				found[key] = m;
			}
			return m;
		}
		public Coroutine StartCoroutine(IEnumerator e) {
			var c = new Coroutine { o = this, e = e };
			if (c.Step()) Host.cos.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string method, object arg = null) => StartCoroutine((IEnumerator)Call(method, arg));
	}

	public sealed class Coroutine {
		internal MonoBehaviour o;
		internal IEnumerator e;
		internal float until;
		internal int frame;
		internal bool Step() {
			frame = Host.frame;
			if (!e.MoveNext()) return false;
			until = e.Current is WaitForSeconds w ? Time.time + w.s : 0;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float s;
		public WaitForSeconds(float seconds) { s = seconds; }
	}

	public class Transform : Component {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		internal Matrix4x4 World => par ? par.World * Matrix4x4.TRS(lp, lr, ls) : Matrix4x4.TRS(lp, lr, ls);
		internal Vector3 Scale => par ? Vector3.Scale(par.Scale, ls) : ls;
		Vector3 Inverse(Vector3 p) {
			p = Quaternion.Inverse(lr) * ((par ? par.Inverse(p) : p) - lp);
			return new Vector3(p.x / ls.x, p.y / ls.y, p.z / ls.z);
		}
		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position {
			get => par ? par.World.MultiplyPoint3x4(lp) : lp;
			set => lp = par ? par.Inverse(value) : value;
		}
		public Quaternion rotation {
			get => par ? par.rotation * lr : lr;
			set => lr = par ? Quaternion.Inverse(par.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Transform parent {
			get => par;
			// This keeps world position and rotation but not world scale. Unity's parent setter
			// also keeps world scale by changing the local scale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				par?.kids.Remove(this);
				par = value;
				par?.kids.Add(this);
				position = p;
				rotation = r;
				Host.Refresh(gameObject, true);
			}
		}
		/// <summary>
		/// Only direct children are matched, by exact name. A path like a/b, which Unity walks,
		/// finds nothing here.
		/// </summary>
		public Transform Find(string name) => kids.FirstOrDefault(k => k.name == name);
		public Transform FindChild(string name) => Find(name);
		public Transform GetChild(int i) => kids[i];
		// The old overload: about its own position, angle in radians.
		public void RotateAround(Vector3 axis, float radians) => rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, axis) * rotation;
	}
}
