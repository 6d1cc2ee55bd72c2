/*
 * Yes/no popup where each button closes the top widget first and then invokes its delegate if one
 * is set. Escape counts as cancel.
 */
using UnityEngine;
using Core;
using Core.UI;

namespace UI.Home
{
	public class ConfirmPopup : Widget
	{
		public delegate void OnAcceptDelegate();
		public delegate void OnCancelDelegate();

		/// <summary>
		/// These are public multicast fields, so subscribers must remove their own handlers or the
		/// handlers pile up across openings.
		/// </summary>
		public OnAcceptDelegate OnAccept;
		public OnCancelDelegate OnCancel;

		public void OnOKButtonClick()
		{
			Close();
			if (OnAccept != null) {
				OnAccept();
			}
		}

		public void OnCancelButtonClick()
		{
			Close();
			if (OnCancel != null) {
				OnCancel();
			}
		}

		private void Close()
		{
			WidgetManager.main.CloseTopWidget();
		}

		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCancelButtonClick();
			}
		}
	}
}
