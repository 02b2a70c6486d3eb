/*
 * Stand-in for the Unity engine (UnityEngine): the value types and math helpers that the scripts
 * call.
 */
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public override string ToString() {
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")";
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>
		/// Scales the vector to length 1; a vector too short for that becomes zero.
		/// </summary>
		public void Normalize() {
			float m = magnitude;
			this = m > 1E-05f ? this / m : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			// The value of t is used as given, unlike Unity, whose Vector3.Lerp clamps t to 0 to
			// 1, so here t = 2 from (0, 0, 0) to (1, 0, 0) gives (2, 0, 0).
			return a + (b - a) * t;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public override string ToString() {
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
		}
	}

	/// <summary>
	/// Holds a rotation as its euler angles.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1) {
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color grey {
			get { return new Color(0.5f, 0.5f, 0.5f, 1); }
		}

		public override string ToString() {
			return "RGBA(" + r.ToString("0.##") + ", " + g.ToString("0.##") + ", " + b.ToString("0.##") + ", " + a.ToString("0.##") + ")";
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float Clamp01(float value) {
			return value < 0 ? 0 : value > 1 ? 1 : value;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// A whole number from min up to, but not including, max.
		/// </summary>
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}
	}

	public enum KeyCode {
		None,
		Escape
	}
}
