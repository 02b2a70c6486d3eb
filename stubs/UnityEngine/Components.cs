/*
 * Stand-in for the Unity engine (UnityEngine): renderers, text, sound, particles, camera,
 * colliders and the assets they hold. Nothing is drawn; sound is printed.
 */
using System;

namespace UnityEngine {
	public class Texture : Object {
		internal int pixelWidth;
		internal int pixelHeight;

		public int width {
			get { return pixelWidth; }
		}

		public int height {
			get { return pixelHeight; }
		}
	}

	public class Texture2D : Texture {
		/// <summary>
		/// A texture sized from a PNG file's header.
		/// </summary>
		internal static Texture2D FromPng(string name, byte[] png) {
			Texture2D t = new Texture2D { name = name };
			if (png.Length >= 24) {
				t.pixelWidth = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				t.pixelHeight = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			}
			return t;
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect textureRect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			// The pivot is ignored here, unlike Unity, whose sprite keeps it.
			return new Sprite { texture = texture, textureRect = rect, name = texture.name };
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material ownMaterial;

		public Material material {
			get {
				if (ownMaterial == null) {
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
		}

		public Material sharedMaterial {
			// Returns the same per-renderer material as material, unlike Unity, where
			// sharedMaterial is the asset that renderers share and only material makes a copy.
			get { return material; }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer {
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public void Play() {
			Debug.Log("audio: " + name + " plays " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
		}

		public void Pause() {
			Debug.Log("audio: " + name + " paused");
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			Debug.Log("audio: effect " + clip.name + " at volume " + volume);
		}
	}

	public class ParticleSystem : Component {
		public void Play() {
			Debug.Log("particles: " + name + " play");
		}
	}

	/// <summary>
	/// An orthographic camera on a 800 x 480 screen, 100 pixels a unit, centred on its position.
	/// </summary>
	public class Camera : Behaviour {
		internal const float ScreenWidth = 800, ScreenHeight = 480, PixelsPerUnit = 100;

		public static Camera main {
			// Takes the first camera that FindObjectOfType meets, unlike Unity, which picks an
			// enabled camera tagged MainCamera.
			get { return FindObjectOfType<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - ScreenWidth / 2) / PixelsPerUnit, p.y + (position.y - ScreenHeight / 2) / PixelsPerUnit, p.z + position.z);
		}

		internal Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) * PixelsPerUnit + ScreenWidth / 2, (position.y - p.y) * PixelsPerUnit + ScreenHeight / 2, 0);
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size;
	}
}
