using System;
using UnityEngine;
using Core.UI;

namespace FenneRa.Rating
{
	public enum RateMeResult
	{
		RateNow,
		RemindLater,
		NeverAskAgain
	}

	/// <summary>
	/// A game's own rate-me popup; the rate-me logic shows it and reads its result when it closes.
	/// </summary>
	public abstract class CustomRateMePopup : Widget
	{
		// Called with the result when the popup closes.
		private Action<RateMeResult> onClosed;

		protected abstract void SetupPopup(string title, string message, string rateButtonText, string remindLaterButtonText, string dontAskButtonText);

		protected abstract RateMeResult popupResult { get; }

		internal void Show(RateMe settings, Action<RateMeResult> onClosed)
		{
			SetupPopup(settings.title, settings.message, settings.rateButtonText, settings.remindLaterButtonText, settings.dontAskButtonText);
			this.onClosed = onClosed;
			WidgetManager.main.OpenWidget(this);
		}

		private void OnDisable()
		{
			if (onClosed != null)
			{
				var closed = onClosed;
				onClosed = null;
				closed(popupResult);
			}
		}
	}

	/// <summary>
	/// Asks the player to rate the game every few requests until the player rates it or says never.
	/// Kept in PlayerPrefs.
	/// </summary>
	[Serializable]
	public class RateMe
	{
		private const string REQUESTS_KEY = "RateMe.Requests";
		private const string NEVER_KEY = "RateMe.Never";

		[Tooltip("How many requests pass before the popup is shown.")]
		public int requestsBeforeAsking = 3;

		[Tooltip("The page the rate button opens.")]
		public string storeUrl = "market://details";

		[Tooltip("The popup's texts.")]
		public string title = "Rate the game";
		public string message = "Do you like the game? Please rate it!";
		public string rateButtonText = "Rate";
		public string remindLaterButtonText = "Later";
		public string dontAskButtonText = "Never";

		/// <summary>
		/// Shows the popup when it is time and the player has not said never; returns whether it did.
		/// </summary>
		public bool AskForReview(CustomRateMePopup popup)
		{
			if (PlayerPrefs.GetInt(NEVER_KEY) == 1)
			{
				return false;
			}

			int requests = PlayerPrefs.GetInt(REQUESTS_KEY) + 1;
			PlayerPrefs.SetInt(REQUESTS_KEY, requests);

			if (requests < requestsBeforeAsking)
			{
				return false;
			}

			return AskForReviewNow(popup);
		}

		/// <summary>
		/// Shows the popup whatever the rule says.
		/// </summary>
		public bool AskForReviewNow(CustomRateMePopup popup)
		{
			PlayerPrefs.SetInt(REQUESTS_KEY, 0);
			popup.Show(this, OnPopupClosed);
			return true;
		}

		/// <summary>
		/// Opens the game's store page.
		/// </summary>
		public void RateNow()
		{
			Application.OpenURL(storeUrl);
		}

		private void OnPopupClosed(RateMeResult result)
		{
			if (result != RateMeResult.RemindLater)
			{
				PlayerPrefs.SetInt(NEVER_KEY, 1);
			}
			PlayerPrefs.Save();
		}
	}
}
