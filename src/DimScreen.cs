/*
 * Keeps the last-awakened instance as a static handle. Alpha tints the renderer's material black
 * at that opacity, while Colour reads and writes the material colour directly and leaves the alpha
 * field unchanged.
 */
using UnityEngine;

public class DimScreen : MonoBehaviour {
	
	private float alpha;
	private Color colour = Color.black;
	public static DimScreen instance;
	
	public float Alpha {
		get { return alpha; }
		set {
			alpha = value;
			colour = Color.black;
			colour.a = alpha;
			renderer.material.color = colour;
		}
	}
	
	public Color Colour {
		get { return renderer.material.color;}
		set { renderer.material.color = value;}
	}
	
	void Awake() {
		instance = this;
	}
	
	
}
