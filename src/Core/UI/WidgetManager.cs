using System.Collections.Generic;
using UnityEngine;

namespace Core.UI
{
	/// <summary>
	/// Shows widgets on a stack: only the top one is open and handles the keys. Kept across scenes.
	/// </summary>
	public class WidgetManager : MonoBehaviour
	{
		#region Fields

		private readonly List<Widget> widgets = new List<Widget>();

		#endregion

		#region Properties

		public static WidgetManager main { get; private set; }

		/// <summary>
		/// The widget on top, or null.
		/// </summary>
		public Widget topWidget { get { return widgets.Count > 0 ? widgets[widgets.Count - 1] : null; } }

		#endregion

		#region Unity events

		private void Awake()
		{
			if (main != null)
			{
				Destroy(gameObject);
				return;
			}

			main = this;
			DontDestroyOnLoad(gameObject);
		}

		private void OnDestroy()
		{
			if (main == this)
			{
				main = null;
			}
		}

		private void Update()
		{
			Widget top = topWidget;

			if (top != null)
			{
				top.ProcessKeyEvents();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows the widget on top of the others.
		/// </summary>
		public void OpenWidget(Widget widget)
		{
			widgets.Add(widget);
			widget.gameObject.SetActive(true);
		}

		/// <summary>
		/// Hides the top widget and drops it from the stack.
		/// </summary>
		public void CloseTopWidget()
		{
			if (widgets.Count == 0)
			{
				return;
			}

			Widget top = topWidget;
			widgets.RemoveAt(widgets.Count - 1);

			if (top != null)
			{
				top.gameObject.SetActive(false);
			}
		}

		#endregion
	}
}
