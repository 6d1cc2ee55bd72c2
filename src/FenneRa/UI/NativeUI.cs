/*
 * Shows platform alert dialogs and routes each button press back to the caller's callback. Awake
 * picks one NativeUIImpl by runtime platform, and each Show method stores the callback under a
 * fresh GUID tag that it hands to the implementation. When a dialog closes, OnAlertDialogClosed
 * parses JSON holding the tag and the pressed button, removes the stored callback and invokes it
 * with the button label. Awake must run before any Show call, because nativeUIImpl is only set
 * there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FenneRa.UI.Android;
using FenneRa.UI.IOS;

namespace FenneRa.UI
{
	public class NativeUI : MonoBehaviour
	{
		public delegate void OnAlertDialogClosedDelegate(string buttonName);

		/// <summary>
		/// Shape of the JSON reply. Both fields start empty, so a reply without a tag matches no
		/// callback.
		/// </summary>
		[Serializable]
		private class AlertDialogResult {
			public string tag = string.Empty;
			public string button = string.Empty;
		}

		private NativeUIImpl nativeUIImpl;
		private Dictionary<string, OnAlertDialogClosedDelegate> alertDialogsCallback = new Dictionary<string, OnAlertDialogClosedDelegate>();

		private void Awake()
		{
			if (Application.platform == RuntimePlatform.Android) {
				nativeUIImpl = new AndroidNativeUIImpl(gameObject.name);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				nativeUIImpl = new IOSNativeUIImpl(gameObject.name);
			} else {
				// The default implementation gets OnAlertDialogClosed directly instead of the
				// object name.
				nativeUIImpl = new DefaultNativeUIImpl(OnAlertDialogClosed);
			}
		}

		public void ShowAlertDialogWithSingleButton(string title, string message, string button, OnAlertDialogClosedDelegate closedCallback)
		{
			var tag = RegisterAlertDialogCallback(closedCallback);
			nativeUIImpl.ShowAlertDialogWithSingleButton(title, message, button, tag);
		}

		public void ShowAlertDialogWithTwoButtons(string title, string message, string positiveButton, string negativeButton, OnAlertDialogClosedDelegate closedCallback)
		{
			var tag = RegisterAlertDialogCallback(closedCallback);
			nativeUIImpl.ShowAlertDialogWithTwoButtons(title, message, positiveButton, negativeButton, tag);
		}

		public void ShowAlertDialogWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, OnAlertDialogClosedDelegate closedCallback)
		{
			var tag = RegisterAlertDialogCallback(closedCallback);
			nativeUIImpl.ShowAlertDialogWithThreeButtons(title, message, positiveButton, negativeButton, neutralButton, tag);
		}

		/// <summary>
		/// A null callback gets the empty tag and nothing is stored, so closing that dialog invokes
		/// nothing.
		/// </summary>
		private string RegisterAlertDialogCallback(OnAlertDialogClosedDelegate closedCallback)
		{
			if (closedCallback != null) {
				var tag = Guid.NewGuid().ToString();
				alertDialogsCallback[tag] = closedCallback;
				return tag;
			}
			return string.Empty;
		}

		/// <summary>
		/// Removing the entry makes each callback fire at most once; a repeated close with the same
		/// tag returns null.
		/// </summary>
		private OnAlertDialogClosedDelegate PopAlertDialogCallback(string tag)
		{
			if (!string.IsNullOrEmpty(tag) && alertDialogsCallback.ContainsKey(tag)) {
				var callback = alertDialogsCallback[tag];
				alertDialogsCallback.Remove(tag);
				return callback;
			}
			return null;
		}

		private void OnAlertDialogClosed(string jsonResult)
		{
			var result = JsonUtility.FromJson<AlertDialogResult>(jsonResult);
			var callback = PopAlertDialogCallback(result.tag);
			if (callback != null) {
				callback.Invoke(result.button);
			}
		}

		/// <summary>
		/// Runs on every GUI pass; the base implementation does nothing here.
		/// </summary>
		private void OnGUI()
		{
			nativeUIImpl.OnGUI();
		}
	}
}
