/*
 * Coin shop screen that shows the coin balance, the remove-ads item and the restore-purchases
 * button, and forwards purchase and restore requests to the purchaser. The display is synced on
 * each enable and again when the ads-removed or coins-changed events fire. Those listeners are
 * added in Awake and removed in OnDestroy. The close and ships buttons replace the top widget with
 * the home or ships widget.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using Core.UI;
using Game;
using Game.Profiles;
using FenneRa;
using FenneRa.UI;

namespace UI.Home
{
	public class CoinsWidget : Widget
	{
		[Tooltip("The reference to the home widget to show it when a user closes the ships widget.")]
		public HomeWidget homeWidget;

		[Tooltip("The reference to the ships shop widget to show it when a user clicks the ships tab.")]
		public ShipsWidget shipsWidget;

		[Tooltip("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;

		[Tooltip("The reference to the remove ads item to hide it if a user has disabled ads.")]
		public GameObject removeAdsItem;

		[Tooltip("The reference to the restore purchases button used to hide it on all platforms except IOS.")]
		public GameObject restorePurchasesButton;

		private void Awake()
		{
			ListenTo(GameEvent.ADS_REMOVED, SyncRemoveAdsItem);
			ListenTo(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		private void OnDestroy()
		{
			Ignore(GameEvent.ADS_REMOVED, SyncRemoveAdsItem);
			Ignore(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		public void OnCloseButtonClicked()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(homeWidget);
		}

		public void OnShipsButtonClicked()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(shipsWidget);
		}

		private void OnEnable()
		{
			SyncCoins();
			SyncRemoveAdsItem();
			SyncRestorePurchasesButton();
		}

		private void SyncCoins()
		{
			coins.text = Profile.main.coins.ToString();
		}

		/// <summary>
		/// The item stays visible while adMob reports running, so it hides once ads stop.
		/// </summary>
		private void SyncRemoveAdsItem()
		{
			removeAdsItem.SetActive(FenneRaInstance.main.adMob.running);
		}

		/// <summary>
		/// Only the iPhone player shows the button; every other platform hides it.
		/// </summary>
		private void SyncRestorePurchasesButton()
		{
			restorePurchasesButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		}

		public void BuyProduct(int productIndex)
		{
			FenneRaInstance.main.purchaser.BuyProduct(productIndex);
		}

		/// <summary>
		/// Escape does the same as the close button.
		/// </summary>
		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseButtonClicked();
			}
		}

		public void RestorePurchases()
		{
			FenneRaInstance.main.purchaser.RestorePurchases();
		}
	}
}
