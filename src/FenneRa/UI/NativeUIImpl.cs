/*
 * Base for the alert dialog implementations. The public Show methods replace null or empty button
 * labels with defaults, then call the matching abstract Do method, passing title, message and tag
 * through unchanged. Subclasses only need to present the dialog; OnGUI is an empty hook that a
 * subclass may override.
 */
namespace FenneRa.UI
{
	public abstract class NativeUIImpl
	{
		/// <summary>
		/// These are used only when the caller passed null or an empty string; a caller that
		/// supplies its own label gets exactly that label back in the close callback.
		/// </summary>
		private const string DEFAULT_TEXT_FOR_POSITIVE_BUTTON = "OK";
		private const string DEFAULT_TEXT_FOR_NEGATIVE_BUTTON = "Cancel";
		private const string DEFAULT_TEXT_FOR_NEUTRAL_BUTTON = "Skip";

		public void ShowAlertDialogWithSingleButton(string title, string message, string button, string tag)
		{
			if (string.IsNullOrEmpty(button)) {
				button = DEFAULT_TEXT_FOR_POSITIVE_BUTTON;
			}
			DoShowAlertDialogWithSingleButton(title, message, button, tag);
		}

		/// <summary>
		/// Example: ("Quit", "Exit?", "", null, tag) reaches DoShowAlertDialogWithTwoButtons as
		/// ("Quit", "Exit?", "OK", "Cancel", tag).
		/// </summary>
		public void ShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, string tag)
		{
			if (string.IsNullOrEmpty(positiveButton)) {
				positiveButton = DEFAULT_TEXT_FOR_POSITIVE_BUTTON;
			}
			if (string.IsNullOrEmpty(negativeButton)) {
				negativeButton = DEFAULT_TEXT_FOR_NEGATIVE_BUTTON;
			}
			DoShowAlertDialogWithTwoButtons(title, message, positiveButton, negativeButton, tag);
		}

		public void ShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag)
		{
			if (string.IsNullOrEmpty(positiveButton)) {
				positiveButton = DEFAULT_TEXT_FOR_POSITIVE_BUTTON;
			}
			if (string.IsNullOrEmpty(negativeButton)) {
				negativeButton = DEFAULT_TEXT_FOR_NEGATIVE_BUTTON;
			}
			if (string.IsNullOrEmpty(neutralButton)) {
				neutralButton = DEFAULT_TEXT_FOR_NEUTRAL_BUTTON;
			}
			DoShowAlertDialogWithThreeButtons(title, message, positiveButton, negativeButton, neutralButton, tag);
		}

		public virtual void OnGUI()
		{
			
		}

		protected abstract void DoShowAlertDialogWithSingleButton(string title, string message, string button, string tag);

		protected abstract void DoShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, string tag);

		protected abstract void DoShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string tag);
	}
}
