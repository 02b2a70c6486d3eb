/*
 * Stand-in for the Unity engine (UnityEngine): simulated time, the player's input, scene loading,
 * resources from the output's Resources folder, PlayerPrefs kept in a file, the log, WWW requests
 * over real HTTP, the on-screen keyboard and the Android bridge.
 *
 * Settings (environment variables): UNITY_RESOURCES, the resources folder; UNITY_PLAYERPREFS, the
 * PlayerPrefs file; UNITY_HOSTS, "host=127.0.0.1:port,..." sending a host's requests to this
 * machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Headless;

namespace UnityEngine {
	public static class Time {
		internal static float now;
		internal static float levelStart;

		public static float time {
			get { return now; }
		}

		public static float deltaTime {
			get { return 1f / 60f; }
		}

		public static float timeSinceLevelLoad {
			get { return now - levelStart; }
		}
	}

	public static class Input {
		internal static KeyCode held;
		internal static bool keyDown;
		internal static bool mouseDown;
		internal static bool mouseUp;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) {
			return key != KeyCode.None && key == held;
		}

		public static bool GetKeyDown(KeyCode key) {
			return keyDown && GetKey(key);
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) {
			Player.levelToLoad = name;
		}

		public static void Quit() {
			Debug.Log("application: quit");
			Player.Running = false;
		}

		public static void OpenURL(string url) {
			Debug.Log("application: open " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("ERROR: " + message);
		}
	}

	/// <summary>
	/// Text and XML files load as TextAsset, PNG files as Texture2D; a missing resource gives null.
	/// </summary>
	public static class Resources {
		static string Folder {
			get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path) {
			string folder = Path.GetDirectoryName(Path.Combine(Folder, path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : LoadFile(files[0]);
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path) as T;
		}

		/// <summary>
		/// Every asset of a folder, sorted by name; a picture gives a sprite of the whole picture.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object {
			var assets = new List<T>();
			foreach (string file in Directory.GetFiles(Path.Combine(Folder, path)).OrderBy(f => f, StringComparer.Ordinal)) {
				Object asset = LoadFile(file);
				Texture2D texture = asset as Texture2D;
				if (typeof(T) == typeof(Sprite) && texture != null) {
					asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				}
				if (asset is T) {
					assets.Add((T)asset);
				}
			}
			return assets.ToArray();
		}

		static Object LoadFile(string file) {
			string name = Path.GetFileNameWithoutExtension(file);
			if (file.EndsWith(".png")) {
				return Texture2D.FromPng(name, File.ReadAllBytes(file));
			}
			return new TextAsset { name = name, text = File.ReadAllText(file) };
		}
	}

	/// <summary>
	/// Values are kept in a JSON file, written at every change, so they survive a restart.
	/// </summary>
	public static class PlayerPrefs {
		static string loadedFile;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				string file = File;
				if (file != loadedFile) {
					loadedFile = file;
					values = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static string File {
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
		}

		static void Set(string key, string typedValue) {
			Values[key] = typedValue;
			Save();
		}

		static void Save() {
			System.IO.File.WriteAllText(loadedFile, JsonSerializer.Serialize(values));
		}

		static string Get(string key, string type) {
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(type.Length) : null;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			string value = Get(key, "i:");
			return value == null ? 0 : int.Parse(value);
		}

		public static void SetInt(string key, int value) {
			Set(key, "i:" + value);
		}

		public static float GetFloat(string key) {
			string value = Get(key, "f:");
			return value == null ? 0 : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) {
			Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		public static string GetString(string key) {
			return Get(key, "s:") ?? "";
		}

		public static void SetString(string key, string value) {
			Set(key, "s:" + value);
		}

		public static void DeleteAll() {
			Values.Clear();
			Save();
		}
	}

	/// <summary>
	/// The request is made at once, in the constructor: a GET, or a POST of the given body.
	/// </summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] body;
		string url;

		public string error { get; private set; }

		public bool isDone {
			get { return true; }
		}

		public WWW(string url) : this(url, null, null) {
		}

		public WWW(string url, byte[] postData, Hashtable headers) {
			this.url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				foreach (DictionaryEntry header in headers) {
					// The client sets the length of the body itself.
					if ((string)header.Key != "Content-Length") {
						request.Content.Headers.TryAddWithoutValidation((string)header.Key, (string)header.Value);
					}
				}
			}
			try {
				using (HttpResponseMessage response = client.Send(request)) {
					using (var stream = new MemoryStream()) {
						response.Content.ReadAsStream().CopyTo(stream);
						body = stream.ToArray();
					}
					if (!response.IsSuccessStatusCode) {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				body = new byte[0];
				error = e.Message;
			}
		}

		static Uri MapHost(string url) {
			var uri = new UriBuilder(url);
			foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				string[] hostAndTarget = entry.Split('=');
				if (hostAndTarget[0].Trim() == uri.Host) {
					string[] target = hostAndTarget[1].Trim().Split(':');
					uri.Host = target[0];
					uri.Port = int.Parse(target[1]);
				}
			}
			return uri.Uri;
		}

		public string text {
			get { return Encoding.UTF8.GetString(body); }
		}

		public string data {
			get { return text; }
		}

		public Texture2D texture {
			get { return Texture2D.FromPng(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), body); }
		}

		public void Dispose() {
			body = new byte[0];
		}
	}

	/// <summary>
	/// Opens and waits for the player's typed text, which finishes it.
	/// </summary>
	public class TouchScreenKeyboard {
		internal static TouchScreenKeyboard open;

		public string text;
		public bool active;
		public bool done;

		public static bool visible {
			get { return open != null; }
		}

		public static TouchScreenKeyboard Open(string text) {
			var keyboard = new TouchScreenKeyboard { text = text, active = true };
			open = keyboard;
			Player.OpenDialog("keyboard: type a text (now \"" + text + "\")", typed => {
				keyboard.text = typed;
				keyboard.active = false;
				keyboard.done = true;
				open = null;
			}, null, null);
			return keyboard;
		}
	}

	/// <summary>
	/// Reaches the Android stand-ins by their Java class name: static methods are called by name
	/// with the given arguments, static fields read by name.
	/// </summary>
	public class AndroidJavaObject {
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type> {
			{ "com.unity3d.player.UnityPlayer", typeof(Android.UnityPlayer) },
			{ "com.Quavilio.SelnoNex.MainActivity", typeof(Android.MainActivity) },
			{ "mp.MpUtils", typeof(Android.MpUtils) },
			{ "mp.unity3d.MpBridge", typeof(Android.MpBridge) },
		};

		readonly Type javaClass;

		public AndroidJavaObject(string className) {
			if (!classes.TryGetValue(className, out javaClass)) {
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
		}

		public T GetStatic<T>(string fieldName) {
			return (T)javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
		}

		public void CallStatic(string methodName, params object[] args) {
			CallStatic<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return (T)javaClass.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
