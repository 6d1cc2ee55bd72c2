// Stand-in of the Unity engine (not Unity's code). EngineHost is NOT part of Unity's API: it is the
// host's side of the stand-in, which the start program and the tests use to run frames, register
// scene builders, feed input and reset the engine. It also holds the message loop that Unity runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Drives the engine stand-in: frames, scenes, input, and what the screen shows.</summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, System.Action> sceneBuilders = new Dictionary<string, System.Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int building;
		static float fixedAccumulator;
		internal static string pendingScene;

		/// <summary>The scene built last.</summary>
		public static string activeScene { get; private set; }

		/// <summary>Where PlayerPrefs are kept.</summary>
		public static string prefsPath = Path.Combine(Path.GetTempPath(), "unity-stand-in-prefs.json");

		/// <summary>True once Application.Quit was called.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Exceptions thrown by scripts (Unity logs them and goes on); rethrown when set.</summary>
		public static bool throwScriptExceptions;

		/// <summary>Every Debug.Log line, the URLs opened, the sounds played and the calls to the device's native side.</summary>
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> soundsPlayed = new List<string>();
		public static readonly List<string> nativeCalls = new List<string>();

		/// <summary>What the last OnGUI pass drew: "Box: text", "Label: text", "Button: text".</summary>
		public static List<string> guiDrawn = new List<string>();

		public static void RegisterScene(string name, System.Action builder) { sceneBuilders[name] = builder; }

		/// <summary>Builds the scene now, as Unity loads the first scene of a build.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptAcrossScenes).ToList()) Destroy(go, true);
			activeScene = name;
			building++;
			try { sceneBuilders[name](); }
			finally { building--; }
			ActivateAll(objects.Where(g => g.activeInHierarchy).ToList());
		}

		/// <summary>Makes an object a prefab: it gets no messages and is copied by Instantiate.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			(obj is Component c ? c.gameObject : obj as GameObject).prefab = true;
			return obj;
		}

		/// <summary>Forgets every object, scene, input and time, for a new test.</summary>
		public static void Reset()
		{
			var throwing = throwScriptExceptions;
			throwScriptExceptions = false;
			foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Destroy(go, true);
			objects.Clear(); coroutines.Clear(); pendingStarts.Clear(); pendingDestroys.Clear(); sceneBuilders.Clear();
			log.Clear(); openedUrls.Clear(); soundsPlayed.Clear(); nativeCalls.Clear(); guiDrawn.Clear();
			pendingScene = null; activeScene = null; quitRequested = false; fixedAccumulator = 0;
			Time.Reset(); Input.Reset(); GUI.pressed = null; PlayerPrefs.Reload();
			Physics2D.Reset(); Application.targetFrameRate = -1; Application.platform = RuntimePlatform.LinuxPlayer;
			throwScriptExceptions = throwing;
		}

		/// <summary>Runs one frame at the frame rate the game asks for (60 when it asks none).</summary>
		public static void Frame()
		{
			// In this stub every frame lasts exactly 1/targetFrameRate seconds of game time (1/60
			// when unset), whatever real time passes. In Unity, deltaTime follows the real length
			// of the frame, and the frame rate is only a target.
			Time.BeginFrame(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			var pressed = GUI.pressed;
			guiDrawn = new List<string>();
			// OnGUI is sent once per frame here. Unity sends it at least twice per frame, for
			// layout and for repaint, and again for each input event.
			Broadcast("OnGUI");
			if (GUI.pressed == pressed) GUI.pressed = null;
			RunCoroutines(true);
			foreach (var obj in pendingDestroys.ToList()) Destroy(obj, true);
			pendingDestroys.Clear();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void PressKey(KeyCode key) { Input.queuedKeys.Add(key); }
		public static void TouchDown(int finger, Vector2 position) { Input.SetTouch(finger, position, true); }
		public static void TouchMove(int finger, Vector2 position) { Input.SetTouch(finger, position, true); }
		public static void TouchUp(int finger) { Input.SetTouch(finger, Vector2.zero, false); }

		/// <summary>Presses the OnGUI button with that label during the next frame.</summary>
		public static void PressGuiButton(string label) { GUI.pressed = label; }

		/// <summary>What the device's native side sends back to a game object (UnitySendMessage).</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			var target = GameObject.Find(objectName);
			if (target != null) target.SendMessage(methodName, message);
		}

		public static IEnumerable<GameObject> sceneObjects { get { return objects.Where(g => g.activeInHierarchy); } }

		#region Engine internals

		internal static void ChangeActivity(GameObject go, System.Action change)
		{
			var subtree = new List<(GameObject go, bool was)>();
			Walk(go, subtree);
			change();
			foreach (var (obj, was) in subtree)
			{
				if (was && !obj.activeInHierarchy)
				{
					foreach (var b in obj.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled).ToList()) Message(b, "OnDisable");
					foreach (var c in coroutines.Where(c => c.owner.gameObject == obj)) c.stopped = true;
				}
			}
			ActivateAll(subtree.Where(s => !s.was && s.go.activeInHierarchy).Select(s => s.go).ToList());
		}

		// Awakes the scripts of objects that became active, then enables them (so that a parent's
		// OnEnable finds its children awake).
		internal static void ActivateAll(List<GameObject> activated)
		{
			if (building > 0) return;
			foreach (var b in activated.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
			{
				if (b.awoken || !b.gameObject.activeInHierarchy) continue;
				b.awoken = true;
				Message(b, "Awake");
			}
			foreach (var b in activated.SelectMany(g => g.components.OfType<Behaviour>()).ToList()) Enable(b);
		}

		static void Enable(Behaviour b)
		{
			if (b.enabled && b.awoken && b.gameObject.activeInHierarchy && !b.destroyed)
			{
				Message(b, "OnEnable");
				QueueStart(b);
			}
		}

		static void Walk(GameObject go, List<(GameObject, bool)> into)
		{
			into.Add((go, go.activeInHierarchy));
			foreach (var child in go.transform.children) Walk(child.gameObject, into);
		}

		internal static void Activate(Component component)
		{
			if (building > 0 || !(component is Behaviour b)) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			Enable(b);
		}

		internal static void QueueStart(Behaviour b) { if (!b.started && !pendingStarts.Contains(b)) pendingStarts.Add(b); }

		static void RunStarts()
		{
			while (pendingStarts.Count > 0)
			{
				var list = pendingStarts.ToList();
				pendingStarts.Clear();
				foreach (var b in list.Where(b => !b.started && b.isActiveAndEnabled && !b.destroyed))
				{
					b.started = true;
					Message(b, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
				{
					if (c is Behaviour b && b.started && b.isActiveAndEnabled && !b.destroyed && FindMethod(b.GetType(), message) != null) Message(b, message);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = found;
		}

		internal static void Message(Component target, string name, object argument = null)
		{
			var method = FindMethod(target.GetType(), name);
			if (method == null) return;
			try
			{
				var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException);
			}
		}

		internal static void ReportException(Exception e)
		{
			log.Add("Exception: " + e);
			Console.Error.WriteLine(e);
			if (throwScriptExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		}

		internal static void SendMessage(GameObject go, string name, object argument)
		{
			foreach (var c in go.components.ToList()) Message(c, name, argument);
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj is null || obj.destroyed) return;
			if (!immediate) { pendingDestroys.Add(obj); return; }
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ChangeActivity(go, () => go.active = false);
				foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject, true);
				foreach (var b in go.components.OfType<Behaviour>().Where(b => b.awoken).ToList()) Message(b, "OnDestroy");
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.awoken)
				{
					if (b.isActiveAndEnabled) Message(b, "OnDisable");
					Message(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.routines.Push(routine);
			// Unity logs an error when a coroutine is started on an inactive object. This stub
			// silently returns a coroutine that never runs.
			if (!owner.gameObject.activeInHierarchy) return co;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner)) c.stopped = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.stopped || co.done || co.owner.isDestroyed || co.lastFrame == Time.frameCount) continue;
				bool ready = co.waiting is WaitForEndOfFrame ? endOfFrame
					: co.waiting is Coroutine other ? other.done || other.stopped
					: !endOfFrame && Time.time >= co.resumeTime;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(c => c.done || c.stopped || c.owner.isDestroyed);
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			co.waiting = null;
			co.resumeTime = 0;
			while (co.routines.Count > 0 && !co.stopped)
			{
				var top = co.routines.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; ReportException(e); return; }
				if (!more) { co.routines.Pop(); continue; }
				var current = top.Current;
				if (current is IEnumerator nested) { co.routines.Push(nested); continue; }
				if (current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
				co.waiting = current;
				return;
			}
			co.done = true;
		}

		#endregion
	}
}
