/*
 * Rect helpers: MatrixMultRect transforms the corner as a point, with translation, and the size as
 * a vector, without it; ScreenPercentageToPixels reads percentages, so x 50 on an 800-wide screen
 * gives 400.
 */
using UnityEngine;

public static class MiscMethods {
	public static Rect MatrixMultRect(Matrix4x4 matrix, Rect rect) {
		Vector3 corner = matrix.MultiplyPoint3x4(new Vector3(rect.x, rect.y, 0));
		Vector3 size = matrix.MultiplyVector(new Vector3(rect.width, rect.height, 0));
		return new Rect(corner.x, corner.y, size.x, size.y);
	}

	public static Rect ScreenPercentageToPixels(Rect rect) {
		float w = Screen.width * .01f, h = Screen.height * .01f;
		return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
	}
}
