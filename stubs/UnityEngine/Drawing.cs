// Stand-in for the game engine (not the engine itself): renderers, meshes, cameras and plain physics. Nothing is painted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] mats = new Material[1];
		public bool enabled = true;
		public bool isVisible { get; internal set; }
		/// <summary>
		/// Getting material returns the same object as sharedMaterial, created empty on first use.
		/// Unity's material getter instead copies the shared material for this renderer.
		/// </summary>
		public Material material { get => mats[0] ??= new Material((Shader)null); set => mats[0] = value; }
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => mats; set => mats = value; }
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				if (!f || !f.mesh) return new Bounds(transform.position, transform.Scale.Abs());
				Bounds b = f.mesh.bounds;
				Matrix4x4 m = transform.World;
				return Mesh.Box(Enumerable.Range(0, 8).Select(i => m.MultiplyPoint3x4(b.center + Vector3.Scale(b.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)))));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer {
		public float startWidth;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
		public int subMeshIndex;
	}

	public class Mesh : Object {
		List<int[]> subs = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;
		public int[] triangles { get => subs.SelectMany(s => s).ToArray(); set => subs = new List<int[]> { value }; }
		public int subMeshCount => subs.Count;
		public int[] GetTriangles(int i) => subs[i];
		/// <summary>
		/// This does nothing, and the mesh keeps no normals. Unity computes normals from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() => bounds = Box(vertices);
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
			var vs = new List<Vector3>();
			var us = new List<Vector2>();
			subs = new List<int[]>();
			foreach (var c in combine) {
				int o = vs.Count;
				vs.AddRange(c.mesh.vertices.Select(v => useMatrices ? c.transform.MultiplyPoint3x4(v) : v));
				us.AddRange(c.mesh.uv);
				subs.Add(c.mesh.GetTriangles(c.subMeshIndex).Select(i => i + o).ToArray());
			}
			if (mergeSubMeshes) triangles = subs.SelectMany(s => s).ToArray();
			vertices = vs.ToArray();
			uv = us.ToArray();
			RecalculateBounds();
		}
		internal static Bounds Box(IEnumerable<Vector3> points) {
			Vector3 lo = Vector3.one * float.MaxValue, hi = -lo;
			foreach (var p in points) {
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
			return lo.x > hi.x ? new Bounds() : new Bounds((lo + hi) / 2, hi - lo);
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		internal Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material m) { name = m.name; color = m.color; mainTexture = m.mainTexture; shader = m.shader; }
	}
	public class Shader : Object {
		public static Shader Find(string name) => new Shader { name = name };
	}
	public class Texture : Object { }
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Color color = new Color(.5f, .5f, .5f, .5f);
		public Texture texture;
	}
	public class GUIText : Behaviour {
		public string text = "";
	}
	public class TextMesh : Component {
		public string text = "";
		public TextAnchor anchor;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		// Orthographic: a pixel from the screen's centre is 2 * orthographicSize / Screen.height world units.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float k = 2 * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
		}
		public static Camera mainCamera => Host.Comps().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.active && c.tag == "MainCamera");
	}
	public class FlareLayer : Behaviour { }

	public static class Graphics {
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) => DrawMesh(mesh, Matrix4x4.TRS(position, rotation, Vector3.one), material, layer);
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) {
			Host.Drawn.Add(new Host.Drawing { kind = "mesh", what = mesh ? mesh.name : "", matrix = matrix, material = material });
		}
	}

	public static class Resources {
		static Dictionary<string, Texture2D> loaded = new Dictionary<string, Texture2D>();
		/// <summary>
		/// Any name gives a 1x1 texture, cached per name and never null. Unity returns null when no
		/// asset is at that path.
		/// </summary>
		public static Object Load(string name) {
			if (!loaded.TryGetValue(name, out var t)) loaded[name] = t = new Texture2D(1, 1) { name = name };
			return t;
		}
		public static void UnloadUnusedAssets() { }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void Sleep() => velocity = Vector3.zero;
	}
	public abstract class Collider : Component {
		public bool enabled = true, isTrigger;
		internal abstract Vector3 Half { get; }
	}
	public class SphereCollider : Collider {
		public float radius = .5f;
		/// <summary>
		/// Host's trigger test treats this as a box whose half-width is the radius times the
		/// largest scale, not as a sphere as Unity does.
		/// </summary>
		internal override Vector3 Half { get { Vector3 s = transform.Scale.Abs(); return Vector3.one * radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 Half => Vector3.Scale(size, transform.Scale).Abs() / 2;
	}
}
