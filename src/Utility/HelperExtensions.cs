/*
 * Extension helpers for transforms and textures: clearing a transform's children, setting or
 * reading one axis of the world or local position, and the full rectangle of a texture.
 */
using UnityEngine;

public static class HelperExtensions {

	public static void DeleteChild (this Transform transform) {
		// Object.Destroy takes effect at the end of the frame, so the children are still there
		// while the loop runs, and childCount has not dropped yet when this returns.
		foreach (Transform child in transform) {
			Object.Destroy(child.gameObject);
		}
	}

	public static void SetPositionX (this Transform transform, float x) {
		Vector3 p = transform.position;
		// Only the world x changes. The y and z are copied back from the same read, so they stay
		// where they were.
		transform.position = new Vector3(x, p.y, p.z);
	}

	public static void SetPositionZ (this Transform transform, float z) {
		Vector3 p = transform.position;
		transform.position = new Vector3(p.x, p.y, z);
	}

	public static void SetLocalPositionX (this Transform transform, float x) {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(x, p.y, p.z);
	}

	public static void SetLocalPositionY (this Transform transform, float y) {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, y, p.z);
	}

	public static void SetLocalPositionZ (this Transform transform, float z) {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, p.y, z);
	}

	public static float GetPositionX (this Transform transform) {
		return transform.position.x;
	}

	public static float GetPositionY (this Transform transform) {
		return transform.position.y;
	}

	public static float GetPositionZ (this Transform transform) {
		return transform.position.z;
	}

	public static Rect GetRect (this Texture2D texture) {
		// The rect is in pixels, starting at the texture's corner. Given to Sprite.Create, it
		// makes the sprite cover the whole texture.
		return new Rect(0, 0, texture.width, texture.height);
	}
}
