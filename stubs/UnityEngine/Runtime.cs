// Stand-in of the Unity engine (not Unity's code): time, input, screen, application, saved
// preferences, JSON, logging, scene loading, immediate-mode GUI and the Android bridge, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			unscaledTime += frameTime;
			// deltaTime is not capped here, while Unity limits it to Time.maximumDeltaTime.
			deltaTime = frameTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset() { time = deltaTime = unscaledDeltaTime = unscaledTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<int, Vector2?> fingers = new Dictionary<int, Vector2?>();
		static List<Touch> current = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Count; } }

		/// <summary>The mouse follows the first finger, as Unity simulates the mouse with touches.</summary>
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return button == 0 && current.Any(t => t.phase != TouchPhase.Ended); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.Any(t => t.phase == TouchPhase.Began); }

		internal static void SetTouch(int finger, Vector2 position, bool down)
		{
			if (down) fingers[finger] = position;
			else if (fingers.ContainsKey(finger)) fingers[finger] = null;
		}

		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.UnionWith(queuedKeys);
			queuedKeys.Clear();
			var previous = current.ToDictionary(t => t.fingerId);
			current = new List<Touch>();
			foreach (var finger in fingers.ToList())
			{
				previous.TryGetValue(finger.Key, out var before);
				bool known = previous.ContainsKey(finger.Key) && before.phase != TouchPhase.Ended;
				if (finger.Value == null)
				{
					fingers.Remove(finger.Key);
					if (known) current.Add(new Touch { fingerId = finger.Key, position = before.position, phase = TouchPhase.Ended });
					continue;
				}
				var position = finger.Value.Value;
				var phase = !known ? TouchPhase.Began : position == before.position ? TouchPhase.Stationary : TouchPhase.Moved;
				current.Add(new Touch { fingerId = finger.Key, position = position, phase = phase });
			}
			if (current.Count > 0) mousePosition = current[0].position;
		}

		internal static void EndFrame() { keysDown.Clear(); }

		internal static void Reset() { queuedKeys.Clear(); keysDown.Clear(); fingers.Clear(); current.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed values that code can assign; in Unity, Screen.width and
		/// Screen.height are read-only and give the current window or display size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>A desktop player here; the start and the tests may set another.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static void Quit() { EngineHost.quitRequested = true; }
		public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); Debug.Log("Opened URL " + url); }
	}

	/// <summary>Saved preferences, kept in the file EngineHost.prefsPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> all
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(EngineHost.prefsPath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(EngineHost.prefsPath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		/// <summary>
		/// Each set writes the whole file at once, while Unity keeps the change in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { all[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { all[key] = value; Save(); }
		/// <summary>
		/// All values share one string table, so GetInt also parses a numeric value stored by
		/// SetString and gives defaultValue for any other text; Unity keeps each type apart.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return all.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return all.TryGetValue(key, out var v) ? v : defaultValue; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(EngineHost.prefsPath)));
			File.WriteAllText(EngineHost.prefsPath, JsonSerializer.Serialize(all));
		}
	}

	/// <summary>JSON with Unity's rules: public and [SerializeField] fields of [Serializable] types.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return Write(obj, obj.GetType()).ToJsonString(); }

		public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T)); }

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) yield return f;
				}
			}
		}

		static JsonNode Write(object value, Type type)
		{
			if (value == null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return null;
			if (type.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
			if (type.IsPrimitive || type == typeof(string)) return JsonValue.Create(value);
			if (value is IList list)
			{
				var array = new JsonArray();
				var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				foreach (var item in list) array.Add(Write(item, element));
				return array;
			}
			var obj = new JsonObject();
			foreach (var f in SerializedFields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
			return obj;
		}

		static object Read(JsonNode node, Type type)
		{
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
			if (type == typeof(string)) return node.GetValue<string>();
			if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<JsonElement>().ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				var items = node.AsArray();
				var array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
				return array;
			}
			if (typeof(IList).IsAssignableFrom(type))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in node.AsArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			var result = Activator.CreateInstance(type, true);
			ReadFields(node as JsonObject, result);
			return result;
		}

		static void ReadFields(JsonObject obj, object target)
		{
			foreach (var f in SerializedFields(target.GetType()))
			{
				if (obj != null && obj.TryGetPropertyValue(f.Name, out var node)) f.SetValue(target, Read(node, f.FieldType));
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.log.Add(message?.ToString()); Console.Error.WriteLine(message); }
	}

	/// <summary>Immediate-mode GUI: draws nothing, records what is drawn and answers pressed buttons.</summary>
	public static class GUI
	{
		internal static string pressed;

		public static void Box(Rect position, string text) { EngineHost.guiDrawn.Add("Box: " + text); }
		public static void Label(Rect position, string text) { EngineHost.guiDrawn.Add("Label: " + text); }

		public static bool Button(Rect position, string text)
		{
			EngineHost.guiDrawn.Add("Button: " + text);
			// The pressed text is answered by the first Button drawn with that text and is then
			// cleared, so any later button with the same text returns false.
			if (pressed != text) return false;
			pressed = null;
			return true;
		}
	}

	/// <summary>The Java side of an Android device: records each call in EngineHost.nativeCalls.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			EngineHost.nativeCalls.Add(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads the scene at the end of the frame, through the builder the start registered.</summary>
		public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
	}
}
