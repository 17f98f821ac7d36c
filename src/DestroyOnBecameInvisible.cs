/*
 * Destroys its game object once no camera renders it, unless allow is false.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour {
	public bool allow = true;
	
	private void OnBecameInvisible() {
		if (allow) {
			Destroy(gameObject);
		}
	}
}
