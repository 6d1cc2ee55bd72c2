/*
 * Routes all three dialog variants through one static call on a Java plugin class. The call passes
 * the GameObject name and the callback method name, so the reply comes back through Unity's
 * messaging to that object.
 */
using UnityEngine;

namespace FenneRa.UI.Android
{
	/// <summary>
	/// Native dialogs on Android: the Java side shows the dialog and answers with
	/// UnitySendMessage(gameObjectName, "OnAlertDialogClosed", json).
	/// </summary>
	public class AndroidNativeUIImpl : NativeUIImpl
	{
		private const string PLUGIN_CLASS = "fennera.ui.NativeUIPlugin";

		private readonly string gameObjectName;

		public AndroidNativeUIImpl(string gameObjectName)
		{
			this.gameObjectName = gameObjectName;
		}

		protected override void DoShowAlertDialogWithSingleButton(string title, string message, string button, string tag)
		{
			// Unused button slots are sent as empty strings, so the plugin always receives the
			// same eight arguments.
			Show(title, message, button, string.Empty, string.Empty, tag);
		}

		protected override void DoShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, string tag)
		{
			Show(title, message, positiveButton, negativeButton, string.Empty, tag);
		}

		protected override void DoShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag)
		{
			Show(title, message, positiveButton, negativeButton, neutralButton, tag);
		}

		private void Show(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag)
		{
			// The using block disposes the AndroidJavaClass after the call, which releases its
			// Java reference.
			using (var plugin = new AndroidJavaClass(PLUGIN_CLASS))
			{
				plugin.CallStatic("showAlertDialog", gameObjectName, "OnAlertDialogClosed", tag, title, message, positiveButton, negativeButton, neutralButton);
			}
		}
	}
}
