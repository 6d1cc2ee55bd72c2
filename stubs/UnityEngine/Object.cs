// Stand-in of the Unity engine (not Unity's code): objects, components, transforms and the
// life-cycle messages, plainly, so that the game's scripts can run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return this is Component c && c.gameObject is object ? c.gameObject.name : objectName; }
			set { if (this is Component c && c.gameObject is object) c.gameObject.name = value; else objectName = value; }
		}

		internal virtual bool isDestroyed { get { return destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.isDestroyed, bNull = b is null || b.isDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && isDestroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, null, null, parent); }

		public static void Destroy(Object obj) { EngineHost.Destroy(obj, false); }
		/// <summary>
		/// Any object is accepted and the root of its hierarchy is kept, unlike Unity, which
		/// applies this only to root objects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { (obj is Component c ? c.gameObject : (GameObject)obj).transform.root.gameObject.keptAcrossScenes = true; }

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	/// <summary>An object in the scene: a transform, components, a layer, a tag and an active switch.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		internal bool keptAcrossScenes;

		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components)
			{
				if (type == typeof(RectTransform))
				{
					components = components.Where(t => t != type).ToArray();
					this.components.Remove(transform);
					transform = new RectTransform { gameObject = this };
					this.components.Insert(0, transform);
				}
			}
			foreach (var type in components) AddComponent(type);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.active || t.gameObject.prefab || t.gameObject.destroyed) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value != active) EngineHost.ChangeActivity(this, () => active = value);
		}

		public bool CompareTag(string other) { return tag == other; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) EngineHost.Activate(component);
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !(c as Component).destroyed); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !go.active) return;
			found.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parentTransform)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, value); }

		/// <summary>
		/// Only an exact name matches here; Unity also accepts a path through the hierarchy written
		/// with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal override bool isDestroyed { get { return destroyed; } }
	}

	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		internal override bool isDestroyed { get { return destroyed || gameObject is null || gameObject.destroyed; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public bool CompareTag(string other) { return gameObject.CompareTag(other); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled) return;
				m_Enabled = value;
				if (awoken && gameObject.activeInHierarchy)
				{
					EngineHost.Message(this, value ? "OnEnable" : "OnDisable");
					if (value) EngineHost.QueueStart(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && awoken && gameObject.activeInHierarchy; } }
	}

	/// <summary>A game script: gets the engine's messages by name and runs coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
	}

	/// <summary>Position, rotation and scale of an object, relative to its parent.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// Only world position and rotation are restored when worldPositionStays is true; Unity
		/// also adjusts localScale to keep the world scale.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			var worldPosition = position;
			var worldRotation = rotation;
			EngineHost.ChangeActivity(gameObject, () =>
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = newParent;
				if (newParent != null) newParent.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
		}
	}

	/// <summary>The transform of a UI element: its rectangle, in screen pixels on an overlay canvas.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The stub has no anchors, so rect always comes from sizeDelta and pivot alone; in Unity,
		/// stretching anchors add part of the parent's size.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeTime;
		internal int lastFrame = -1;
		internal bool done, stopped;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		/// <summary>
		/// Only one-type and two-type constructors exist here; Unity also offers one that takes
		/// three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
