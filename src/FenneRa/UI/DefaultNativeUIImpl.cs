/*
 * Keeps at most one pending dialog in fields. Show records the texts, the tag and the button
 * labels, and each call to OnGUI draws that dialog until a button is clicked. A new Show replaces
 * any dialog still open. The click is reported as JSON holding the tag and the label of the
 * pressed button.
 */
using System;
using UnityEngine;

namespace FenneRa.UI
{
	/// <summary>
	/// Native dialogs off Android and iOS: draws the asked dialog with OnGUI and calls back with the
	/// pressed button.
	/// </summary>
	public class DefaultNativeUIImpl : NativeUIImpl
	{
		/// <summary>
		/// JsonUtility needs the Serializable attribute and public fields to write tag and button.
		/// </summary>
		[Serializable]
		private class AlertDialogResult
		{
			public string tag;
			public string button;
		}

		private readonly Action<string> onAlertDialogClosed;
		private string title;
		private string message;
		private string tag;
		private string[] buttons;

		public DefaultNativeUIImpl(Action<string> onAlertDialogClosed)
		{
			this.onAlertDialogClosed = onAlertDialogClosed;
		}

		protected override void DoShowAlertDialogWithSingleButton(string title, string message, string button, string tag)
		{
			Show(title, message, tag, button);
		}

		protected override void DoShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, string tag)
		{
			Show(title, message, tag, positiveButton, negativeButton);
		}

		protected override void DoShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag)
		{
			Show(title, message, tag, positiveButton, negativeButton, neutralButton);
		}

		private void Show(string title, string message, string tag, params string[] buttons)
		{
			this.title = title;
			this.message = message;
			this.tag = tag;
			this.buttons = buttons;
		}

		public override void OnGUI()
		{
			// A null button array means no dialog is pending, so nothing is drawn.
			if (buttons == null)
			{
				return;
			}

			float left = Screen.width / 2f - 200f;
			float top = Screen.height / 2f - 100f;
			GUI.Box(new Rect(left, top, 400f, 200f), title);
			GUI.Label(new Rect(left + 20f, top + 40f, 360f, 80f), message);

			for (int i = 0; i < buttons.Length; i++)
			{
				// Buttons sit in one row 125 units apart. The third (i = 2) spans left + 270 to
				// left + 380, inside the 400-wide box.
				if (GUI.Button(new Rect(left + 20f + i * 125f, top + 140f, 110f, 40f), buttons[i]))
				{
					var result = new AlertDialogResult { tag = tag, button = buttons[i] };
					// The array is cleared before the callback, so a dialog opened from inside the
					// callback is kept. The return stops the loop from reading the array once it
					// is null.
					buttons = null;
					onAlertDialogClosed(JsonUtility.ToJson(result));
					return;
				}
			}
		}
	}
}
