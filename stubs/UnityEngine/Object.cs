/*
 * Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
 * run headless by the Player. Nothing is drawn. A destroyed object compares equal to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Headless;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return this == other as Object;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			// Uses the short type name, as in "Box (GameObject)", unlike Unity, which prints the
			// full name such as UnityEngine.GameObject.
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj) {
			Player.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			Component c = target as Component;
			Transform t = c != null ? c.transform : ((GameObject)target).transform;
			while (t.parent != null) {
				t = t.parent;
			}
			t.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectOfType(typeof(T)) as T;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Player.ActiveObjects()) {
				Component c = go.GetComponent(type);
				if (c != null) {
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Clones a game object, or the object of a component, with its children and components;
		/// references inside the clone point at the clone's own parts. Awake runs once all is copied.
		/// </summary>
		public static Object Instantiate(Object original) {
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component source = original as Component;
			GameObject go = source != null ? source.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			bool wasLoading = Player.loading;
			Player.loading = true;
			GameObject clone = CloneTree(go.transform, null, map).gameObject;
			clone.name = go.name + "(Clone)";
			clone.transform.position = go.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null) {
					CopyFields(from, pair.Value, from is Transform ? typeof(Transform) : typeof(Component), map);
				}
			}
			Player.loading = wasLoading;
			if (!wasLoading) {
				Player.AwakePending();
			}
			return map[original];
		}

		static Transform CloneTree(Transform from, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(from.name, from is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.active = from.gameObject.active;
			map[from.gameObject] = go;
			map[from] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = from.localPosition;
			go.transform.localScale = from.localScale;
			go.transform.rotation = from.rotation;
			foreach (Component c in from.gameObject.components) {
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from) {
				CloneTree(child, go.transform, map);
			}
			return go.transform;
		}

		static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != stop; t = t.BaseType) {
				// Copies every instance field, private and non-serialized ones too, unlike Unity,
				// whose Instantiate copies only serialized fields and leaves the rest at their
				// defaults.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(from);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped)) {
						value = mapped;
					} else if (value is UnityEngine.Events.UnityEvent) {
						// Listeners added at run time stay with the original.
						value = Activator.CreateInstance(value.GetType());
					}
					f.SetValue(to, value);
				}
			}
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;

		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			Player.roots.Add(this);
			foreach (Type type in components) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) {
				Player.AwakeTree(transform);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.requiredComponent) == null) {
					AddComponent(r.requiredComponent);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (activeInHierarchy) {
				Player.Awake(c);
			}
			return c;
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks at this object, then at its active children in order, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			if (!activeInHierarchy) {
				return null;
			}
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found != null) {
					break;
				}
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Player.ActiveObjects()) {
				if (go.name == name) {
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			Send(methodName, new object[0], options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Send(methodName, new[] { value }, options);
		}

		public void SendMessage(string methodName, object value) {
			Send(methodName, new[] { value }, SendMessageOptions.RequireReceiver);
		}

		void Send(string methodName, object[] args, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					MethodInfo m = Player.Method(c.GetType(), methodName, args.Length);
					if (m == null && args.Length == 1) {
						m = Player.Method(c.GetType(), methodName, 0);
					}
					if (m != null) {
						received = true;
						Player.Call(c, m, m.GetParameters().Length == 0 ? null : args);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public ParticleSystem particleSystem {
			get { return GetComponent<ParticleSystem>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return owner.GetComponentInChildren<T>();
		}

		public Renderer renderer {
			get { return owner.GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return owner.GetComponent<AudioSource>(); }
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// World position is the parent's world position plus the local position; the scale and
	/// rotation of parents are not applied.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				Unlink();
				parentTransform = value;
				if (value == null) {
					Player.roots.Add(gameObject);
				} else {
					value.children.Add(this);
				}
				position = world;
			}
		}

		internal void Unlink() {
			if (parentTransform == null) {
				Player.roots.Remove(gameObject);
			} else {
				parentTransform.children.Remove(this);
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			// Matches only a direct child's exact name, unlike Unity, where a name such as
			// "Arm/Hand" is a path walked down through the children.
			return children.Find(child => child.name == name);
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public void Translate(float x, float y, float z) {
			// Adds straight to localPosition, unlike Unity, whose Translate by default moves along
			// the object's own rotated axes.
			localPosition += new Vector3(x, y, z);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) {
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time) {
			Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName) {
			Player.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine, frame = Player.frame };
			Player.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// Starts the iterator method of that name, so that StopCoroutine can stop it by name.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) {
			Coroutine c = StartCoroutine((IEnumerator)Player.Method(GetType(), methodName, 0).Invoke(this, null));
			c.methodName = methodName;
			return c;
		}

		/// <summary>
		/// Stops this behaviour's coroutines started by that method name.
		/// </summary>
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Player.coroutines) {
				if (c.owner == this && c.methodName == methodName) {
					c.done = true;
				}
			}
		}

		public void StopCoroutine(IEnumerator routine) {
			// Stops a coroutine running this iterator whichever behaviour started it, unlike
			// Unity, where only this behaviour's coroutines are affected.
			foreach (Coroutine c in Player.coroutines) {
				if (c.routine == routine) {
					c.done = true;
				}
			}
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running iterator: it goes on at the next frame, after a WaitForSeconds, or when the
	/// coroutine it yielded has finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal int frame;
		internal bool done;
		object waitFor;
		float until;

		internal void Step() {
			try {
				if (!routine.MoveNext()) {
					done = true;
					return;
				}
			} catch (Exception e) {
				done = true;
				Debug.LogError(e.ToString());
				return;
			}
			waitFor = routine.Current;
			WaitForSeconds wait = waitFor as WaitForSeconds;
			if (wait != null) {
				until = Time.time + wait.seconds;
			}
		}

		internal bool Ready {
			get {
				if (waitFor is WaitForSeconds) {
					return Time.time >= until - 0.0001f;
				}
				Coroutine inner = waitFor as Coroutine;
				return inner == null || inner.done;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		internal Type requiredComponent;

		public RequireComponent(Type requiredComponent) {
			this.requiredComponent = requiredComponent;
		}
	}

	public class SerializeField : Attribute {
	}

	public class HideInInspector : Attribute {
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class Multiline : Attribute {
	}

	public class RangeAttribute : Attribute {
		/// <summary>
		/// The min and max are dropped, unlike Unity, whose RangeAttribute keeps them as public
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) {
		}
	}

	public class ContextMenu : Attribute {
		/// <summary>
		/// The item name is dropped, unlike Unity, whose ContextMenu keeps it as a field.
		/// </summary>
		public ContextMenu(string itemName) {
		}
	}
}
