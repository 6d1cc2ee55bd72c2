/*
 * Lets the user pick fixed or flexible controls. The choice is held in useFixedControls and only
 * the OK button writes it to the profile. Close and Escape return to the home widget without
 * saving. OnEnable reloads the saved choice, so an unsaved pick is gone the next time the widget
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using Core.UI;
using Game;
using Game.Profiles;

namespace UI.Home
{
	public class SettingsWidget : Widget
	{
		[Tooltip("The reference to the fixed control ui element to switch its image when a user activates/deactivates fixed controls settings.")]
		public ControlSetting fixedControls;

		[Tooltip("The reference to the flexible control ui element to switch its image when a user activates/deactivates flexible controls settings.")]
		public ControlSetting flexibleControls;

		[Tooltip("The reference to the home widget to show it when a user closes the settings widget.")]
		public HomeWidget homeWidget;

		private bool useFixedControls;

		private void OnEnable()
		{
			if (Profile.main.fixedControls) {
				SelectFixedControls();
			} else {
				SelectFlexibleControls();
			}
		}

		/// <summary>
		/// The flag and both sprites change together, keeping the two elements in opposite states.
		/// </summary>
		private void SelectFixedControls()
		{
			useFixedControls = true;
			fixedControls.Select();
			flexibleControls.Deselect();
		}

		private void SelectFlexibleControls()
		{
			useFixedControls = false;
			fixedControls.Deselect();
			flexibleControls.Select();
		}

		public void OnFixedControlsButtonClick()
		{
			SelectFixedControls();
		}

		public void OnFlexibleControlsButtonClick()
		{
			SelectFlexibleControls();
		}

		public void OnCloseButtonClicked()
		{
			Close();
		}

		public void OnOKButtonClicked()
		{
			Close();

			Profile.main.fixedControls = useFixedControls;
			Profile.main.Save();
		}

		private void Close()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(homeWidget);
		}

		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Close();
			}
		}
	}
}
