// Stand-in of the Unity engine (not Unity's code): renderers, sprites, text, animation, audio and
// the UI components. They hold their values and draw or sound nothing; a sound played is recorded
// in EngineHost.soundsPlayed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		[NonSerialized] public Material[] materials = { new Material() };
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public int positionCount;
		public Vector3[] positions = new Vector3[0];
		/// <summary>
		/// Every given point is kept and positionCount is left unchanged, while Unity uses only as
		/// many points as positionCount.
		/// </summary>
		public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public bool isInitialized { get { return gameObject.activeInHierarchy; } }
		public void SetBool(string parameter, bool value) { bools[parameter] = value; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip has a fixed half-second length here, while Unity gives the clip's real
		/// duration.
		/// </summary>
		public float length = 0.5f;
	}

	public class AudioSource : Behaviour
	{

		public void PlayOneShot(AudioClip sound, float volumeScale = 1)
		{
			EngineHost.soundsPlayed.Add(sound.name);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class RectTransformUtility
	{
		/// <summary>For an overlay canvas (no camera) a screen point is a world point.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Object camera, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T argument);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T>
	{
		readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> call) { listeners.Add(call); }
		public void Invoke(T argument) { foreach (var l in listeners.ToArray()) l(argument); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public SpriteState spriteState;
		/// <summary>
		/// The getter falls back to the object's own Image when targetGraphic is not one; Unity's
		/// getter returns only targetGraphic as an Image.
		/// </summary>
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}
