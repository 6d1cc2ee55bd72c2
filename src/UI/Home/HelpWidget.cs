/*
 * Closes the help screen, by its button or by Escape. It marks the tutorial as passed and saves
 * the profile, then swaps the top widget for the home widget and tells any listener.
 */
using UnityEngine;
using Core.UI;
using Game.Profiles;

namespace UI.Home
{
	public class HelpWidget : Widget
	{
		public delegate void OnHelpWidgetClosedDelegate();

		[Tooltip("The reference to the home widget to show it when a user closes the help widget.")]
		public HomeWidget homeWidget;

		public OnHelpWidgetClosedDelegate OnHelpWidgetClosed;

		public void OnCloseButtonClick()
		{
			Profile.main.userPassTutorial = true;
			Profile.main.Save();

			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(homeWidget);

			if (OnHelpWidgetClosed != null) {
				OnHelpWidgetClosed();
			}
		}

		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseButtonClick();
			}
		}
	}
}
