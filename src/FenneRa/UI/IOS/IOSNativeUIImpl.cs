/*
 * Forwards all three dialog variants to one native function linked into the app, which
 * DllImport("__Internal") binds to. The GameObject name and the callback method name let the
 * native side reply through Unity's messaging.
 */
using System.Runtime.InteropServices;

namespace FenneRa.UI.IOS
{
	/// <summary>
	/// Native dialogs on iOS: the native side shows the dialog and answers with
	/// UnitySendMessage(gameObjectName, "OnAlertDialogClosed", json).
	/// </summary>
	public class IOSNativeUIImpl : NativeUIImpl
	{
		[DllImport("__Internal")]
		private static extern void _FenneRaShowAlertDialog(string gameObjectName, string callbackName, string tag, string title, string message, string positiveButton, string negativeButton, string neutralButton);

		private readonly string gameObjectName;

		public IOSNativeUIImpl(string gameObjectName)
		{
			this.gameObjectName = gameObjectName;
		}

		protected override void DoShowAlertDialogWithSingleButton(string title, string message, string button, string tag)
		{
			// Missing buttons go as empty strings, so the native function always gets eight
			// arguments. The tag comes before the title here, unlike in these methods' parameters.
			_FenneRaShowAlertDialog(gameObjectName, "OnAlertDialogClosed", tag, title, message, button, string.Empty, string.Empty);
		}

		protected override void DoShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, string tag)
		{
			_FenneRaShowAlertDialog(gameObjectName, "OnAlertDialogClosed", tag, title, message, positiveButton, negativeButton, string.Empty);
		}

		protected override void DoShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag)
		{
			_FenneRaShowAlertDialog(gameObjectName, "OnAlertDialogClosed", tag, title, message, positiveButton, negativeButton, neutralButton);
		}
	}
}
