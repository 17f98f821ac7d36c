/*
 * At start, rebuilds each barrier object named "Cube" as flat geometry sized to its current scale.
 * Rotation is zeroed so the renderer bounds give the scaled width and height. Near-square shapes
 * become one tiled plane with the asteroid material, and others become a wall from CreateWall,
 * which joins a middle plane and two end planes made by CreatePlane. Scale is then reset to one,
 * the collider is matched to the new mesh and the rotation is restored.
 */
using UnityEngine;

public class ConvertCubesToWalls : MonoBehaviour {
	public Material wallMaterial;
	public Material endMaterial;
	public Material asteroidMaterial;
	
	private void Start() {
		Shader transMat = Shader.Find("Transparent/Cutout/Diffuse");
		foreach (BarrierController controller in FindObjectsOfType(typeof(BarrierController)) as BarrierController[]) {
			if (controller.transform.name == "Cube") {
				Vector3 angle = controller.transform.eulerAngles;
				// Bounds are axis-aligned, so on a tilted cube they would mix its width and
				// height.
				controller.transform.eulerAngles = Vector3.zero;
				bool meshAssigned = false;
				// Only a ratio strictly between 0.5 and 2 counts as near-square: 3×2 gives 1.5 and
				// becomes a plane, while 10×2 gives 5 and becomes a wall.
				if (controller.transform.renderer.bounds.extents.x / controller.renderer.bounds.extents.y > 0.5f) {
					if (controller.transform.renderer.bounds.extents.x / controller.renderer.bounds.extents.y < 2.0f) {
						controller.transform.GetComponent<MeshFilter>().mesh = CreatePlane(controller.transform.renderer.bounds);
						controller.transform.renderer.material = asteroidMaterial;						
						meshAssigned = true;
					}
				} 
				if (!meshAssigned) {
					controller.transform.GetComponent<MeshFilter>().mesh = CreateWall(controller.transform.renderer.bounds);
					controller.transform.renderer.materials = new Material[3];
					// The order matches CreateWall's submeshes: the middle first, then the two
					// ends.
					controller.transform.renderer.materials = new Material[] {wallMaterial, endMaterial, endMaterial};
				}
				
				// The new mesh already holds the size in its vertices, so keeping the scale would
				// apply it twice.
				controller.transform.localScale = Vector3.one;
				// This is read after the mesh swap and scale reset, with rotation still zero, so
				// the box fits the new mesh.
				controller.transform.GetComponent<BoxCollider>().size = controller.transform.renderer.bounds.size;
				controller.transform.eulerAngles = angle;
			}
		}
	}
	
	private Mesh CreateWall(Bounds bounds) {
		Mesh outMesh = new Mesh();
		float longestSide = bounds.size.x > bounds.size.y ? bounds.size.x : bounds.size.y;
		float shortestSide = bounds.size.x > bounds.size.y ? bounds.size.y : bounds.size.x;
		
		Vector3 axis;
		Bounds endBounds = new Bounds();
		// The end caps are squares with sides equal to the short side.
		endBounds.extents = new Vector3(shortestSide / 2.0f, shortestSide / 2.0f, 0.0f);
		
		Bounds middleBounds = new Bounds();
		if (longestSide == bounds.size.x) {
			// For 10×2, the ends are 2×2 at x = ±4 and the middle extents are (3, 1), so the
			// middle spans −3..3 and all three cover −5..5. Start only calls this with a ratio of
			// at least 2, so this extent is never negative.
			middleBounds.extents = new Vector3(longestSide / 2.0f - shortestSide, shortestSide / 2.0f, 0.0f);
			axis = Vector3.right;
		} else {
			middleBounds.extents = new Vector3(shortestSide / 2.0f, longestSide / 2.0f - shortestSide, 0.0f);
			axis = Vector3.up;
		}
			
		CombineInstance[] combine = new CombineInstance[3];
		combine[0] = new CombineInstance();
		combine[0].mesh = CreatePlane(middleBounds);
		combine[0].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		combine[0].subMeshIndex = 0;
		combine[1] = new CombineInstance();
		combine[1].mesh = CreatePlane(endBounds);
		combine[1].transform = Matrix4x4.TRS(axis * (longestSide - shortestSide) / 2.0f, Quaternion.identity, Vector3.one);
		combine[2] = new CombineInstance();
		combine[2].mesh = CreatePlane(endBounds);
		combine[2].transform = Matrix4x4.TRS(-axis * (longestSide - shortestSide) / 2.0f, Quaternion.identity, Vector3.one);
		
		// With mergeSubMeshes false, each instance stays its own submesh with its own material;
		// useMatrices applies the end offsets.
		outMesh.CombineMeshes(combine, false, true);
		return outMesh;
	}
	
	private Mesh CreatePlane(Bounds bounds) {
		Mesh outMesh = new Mesh();
		
		Vector3[] verts = new Vector3[4];
		Vector2[] UVs = new Vector2[4];
		
		float longestSide = bounds.size.x > bounds.size.y ? bounds.size.x : bounds.size.y;
		float shortestSide = bounds.size.x > bounds.size.y ? bounds.size.y : bounds.size.x;
		
		// The quad is centred on the origin in the XY plane.
		verts[0] = new Vector3(-bounds.extents.x, -bounds.extents.y, 0.0f);
		verts[1] = new Vector3(-bounds.extents.x, bounds.extents.y, 0.0f);
		verts[2] = new Vector3(bounds.extents.x, -bounds.extents.y, 0.0f);
		verts[3] = new Vector3(bounds.extents.x, bounds.extents.y, 0.0f);
		
		// U counts whole tiles along the long side: a 6×2 middle repeats 3 times and a square
		// once. In the vertical case U runs along y, so the texture turns with the wall.
		if (longestSide == bounds.size.x) {
			UVs[0] = new Vector2(0.0f, 0.0f);
			UVs[1] = new Vector2(0.0f, 1.0f);
			UVs[2] = new Vector2(Mathf.Floor(longestSide / shortestSide), 0.0f);
			UVs[3] = new Vector2(Mathf.Floor(longestSide / shortestSide), 1.0f);
		} else {
			UVs[0] = new Vector2(0.0f, 0.0f);
			UVs[1] = new Vector2(Mathf.Floor(longestSide / shortestSide), 0.0f);
			UVs[2] = new Vector2(0.0f, 1.0f);
			UVs[3] = new Vector2(Mathf.Floor(longestSide / shortestSide), 1.0f);
		}
		
		outMesh.vertices = verts;
		outMesh.uv = UVs;
		outMesh.triangles = new int[] { 1, 3, 0, 3, 2, 0 };
		
		outMesh.RecalculateNormals();
		outMesh.RecalculateBounds();
                                
		return outMesh;
	}
	
}
