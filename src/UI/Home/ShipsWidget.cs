/*
 * Ship and weapon shop where two scroll views pick the ship and the weapon. Each change tints the
 * new pick in the current color, resets the old one to white, and updates the buy panel with the
 * summed price of whichever picks are locked. Buying goes through the confirm popup, checks the
 * coin balance at accept time, unlocks both picks and deducts the coins. selectedShipIndex and
 * selectedWeaponIndex are shared by pricing, tinting and OnDisable, which saves only unlocked
 * picks.
 */
using UnityEngine;
using UnityEngine.UI;
using FenneRa;
using FenneRa.UI;
using Core;
using Core.UI;
using Game;
using Game.Profiles;

namespace UI.Home
{
	public class ShipsWidget : Widget
	{
		[Tooltip("The reference to the home widget to show it when a user closes the ships widget.")]
		public HomeWidget homeWidget;

		[Tooltip("The reference to the coins shop widget to show it when a user clicks the coins tab.")]
		public CoinsWidget coinsWidget;

		[Tooltip("The refefence to the scroll view with ships to move its conten by arrows.")]
		public FishEyeScrollViewEffect shipScrollView;

		[Tooltip("The refefence to the scroll view with weapons to move its conten by arrows.")]
		public FishEyeScrollViewEffect weaponsScrollView;

		[Tooltip("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;

		[Tooltip("The list of ship elements. Used to colorize and buy selected item.")]
		public ShipStoreElement[] shipElements;

		[Tooltip("The list of weapons elements. Used to colorize and buy selected item.")]
		public WeaponStoreElement[] weaponElements;

		[Tooltip("The reference to the buy panel to show/hide it when locked/unlocked elements selected.")]
		public GameObject buyPanel;

		[Tooltip("The reference to the total price text ui element to update the price of the selected elementns.")]
		public Text totalPrice;

		[Tooltip("The reference to the confirm popup is used to show the confirmation question before purchase.")]
		public ConfirmPopup confirmPopup;

		/// <summary>
		/// Both start at 0 and index straight into the element arrays, so scroll view indices must
		/// stay within shipElements and weaponElements.
		/// </summary>
		private int selectedShipIndex;
		private int selectedWeaponIndex;

		private void Awake()
		{
			shipScrollView.OnSelectedItemChanged += OnSelectedShipChanged;
			weaponsScrollView.OnSelectedItemChanged += OnSelectedWeaponChanged;

			ListenTo(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		private void OnDestroy()
		{
			Ignore(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		public void OnCloseButtonClicked()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(homeWidget);
		}

		public void OnCoinsButtonClicked()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(coinsWidget);
		}

		private void OnEnable()
		{
			SyncCoins();

			shipScrollView.SetSelectedItem(Profile.main.selectedShipIndex);
			weaponsScrollView.SetSelectedItem(Profile.main.selectedWeaponIndex);
		}

		/// <summary>
		/// A locked pick is not saved. With ship 2 saved and locked ship 4 on screen at close, the
		/// profile keeps 2. The profile is saved either way.
		/// </summary>
		private void OnDisable()
		{
			if (shipElements[selectedShipIndex].unlocked) {
				Profile.main.selectedShipIndex = selectedShipIndex;
			}
			if (weaponElements[selectedWeaponIndex].unlocked) {
				Profile.main.selectedWeaponIndex = selectedWeaponIndex;
			}
			Profile.main.Save();
		}

		private void SyncCoins()
		{
			coins.text = Profile.main.coins.ToString();
		}

		public void OnScrollShipsLeftButtonClick()
		{
			shipScrollView.MoveNextItem();
		}

		public void OnScrollShipsRightButtonClick()
		{
			shipScrollView.MovePreviousItem();
		}

		public void OnScrollWeaponsLeftButtonClick()
		{
			weaponsScrollView.MoveNextItem();
		}

		public void OnScrollWeaponsRightButtonClick()
		{
			weaponsScrollView.MovePreviousItem();
		}

		/// <summary>
		/// Cycles the color index with wrap-around: with 3 colors, index 2 becomes 3, which is
		/// &gt;= 3, so it resets to 0. Only the currently selected ship and weapon are retinted.
		/// </summary>
		public void OnColorButtonClick()
		{
			if (++Profile.main.selectedColorIndex >= Config.main.shipsColors.Length) {
				Profile.main.selectedColorIndex = 0;
			}
			Profile.main.Save();

			Color currentColor = Config.main.shipsColors[Profile.main.selectedColorIndex];
			shipElements[selectedShipIndex].Colorize(currentColor);
			weaponElements[selectedWeaponIndex].Colorize(currentColor);
		}

		/// <summary>
		/// The old element is whitened before the index changes; doing it afterwards would leave
		/// the previous ship tinted.
		/// </summary>
		private void OnSelectedShipChanged(int newShipIndex)
		{
			shipElements[selectedShipIndex].Colorize(Color.white);

			selectedShipIndex = newShipIndex;
			Color shipsColor = Config.main.shipsColors[Profile.main.selectedColorIndex];
			shipElements[selectedShipIndex].Colorize(shipsColor);

			UpdatePricePanel();
		}

		private void OnSelectedWeaponChanged(int newWeaponIndex)
		{
			weaponElements[selectedWeaponIndex].Colorize(Color.white);

			selectedWeaponIndex = newWeaponIndex;
			Color shipsColor = Config.main.shipsColors[Profile.main.selectedColorIndex];
			weaponElements[selectedWeaponIndex].Colorize(shipsColor);

			UpdatePricePanel();
		}

		/// <summary>
		/// The panel is hidden when both picks are unlocked; otherwise it shows the total for the
		/// locked ones only.
		/// </summary>
		private void UpdatePricePanel()
		{
			ShipStoreElement selectedShip = shipElements[selectedShipIndex];
			WeaponStoreElement selectedWeapon = weaponElements[selectedWeaponIndex];

			if (selectedShip.unlocked && selectedWeapon.unlocked) {
				buyPanel.SetActive(false);
			} else {
				buyPanel.SetActive(true);
				int price = GetSelectedElementsPrice();
				totalPrice.text = price.ToString();
			}
		}

		/// <summary>
		/// Example: a locked ship at 100 and an unlocked weapon at 50 give 100; with both locked
		/// the result is 150.
		/// </summary>
		private int GetSelectedElementsPrice()
		{
			ShipStoreElement selectedShip = shipElements[selectedShipIndex];
			WeaponStoreElement selectedWeapon = weaponElements[selectedWeaponIndex];

			int price = 0;
			if (!selectedShip.unlocked) {
				price += selectedShip.price;
			}
			if (!selectedWeapon.unlocked) {
				price += selectedWeapon.price;
			}
			return price;
		}

		/// <summary>
		/// Handlers are added on every click, so both exit paths call ResetConfirmPopupDelegates to
		/// remove them; otherwise a second purchase would run OnBuyAccepted twice. Escape on the
		/// popup goes through cancel and also cleans up.
		/// </summary>
		public void OnBuyButtonClick()
		{
			confirmPopup.OnAccept += OnBuyAccepted;
			confirmPopup.OnCancel += ResetConfirmPopupDelegates;
			WidgetManager.main.OpenWidget(confirmPopup);
		}

		/// <summary>
		/// The price is recomputed here rather than taken from the panel. A balance equal to the
		/// price is enough: 100 coins for a price of 100 leaves 0. Unlock is called on both
		/// elements even if only one was locked.
		/// </summary>
		private void OnBuyAccepted()
		{
			ResetConfirmPopupDelegates();

			int totalPrice = GetSelectedElementsPrice();
			if (Profile.main.coins >= totalPrice) {
				shipElements[selectedShipIndex].Unlock();
				weaponElements[selectedWeaponIndex].Unlock();

				Profile.main.coins -= totalPrice;
				Profile.main.Save();

				UpdatePricePanel();
				SyncCoins();
			} else {
				//show not enough coins popup
				FenneRaInstance.main.ui.ShowAlertDialogWithTwoButtons("Coins", "Not enough coins to purchase this skin.", "STORE", "CANCEL", OnCoinsAlertClosed);
			}
		}

		private void ResetConfirmPopupDelegates()
		{
			confirmPopup.OnAccept -= OnBuyAccepted;
			confirmPopup.OnCancel -= ResetConfirmPopupDelegates;
		}

		/// <summary>
		/// The label must match the "STORE" string passed to the alert; anything else, including
		/// "CANCEL", does nothing.
		/// </summary>
		private void OnCoinsAlertClosed(string pressedButton)
		{
			if(pressedButton == "STORE") {
				OnCoinsButtonClicked();
			}
		}

		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseButtonClicked();
			}
		}
	}
}
