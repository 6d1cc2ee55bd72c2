/*
 * Store entry for a ship, priced from Config.main.shipPrices by elementIndex. A ship with price 0
 * counts as unlocked without a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using Game.Profiles;

namespace UI.Home
{
	public class ShipStoreElement : StoreElement
	{
		public override int price {
			get { return Config.main.shipPrices[elementIndex]; }
		}

		public override bool unlocked {
			get { return price == 0 || Profile.main.IsShipUnlocked(elementIndex); }
		}

		protected override void SavePurchase()
		{
			Profile.main.UnlockShip(elementIndex);
			Profile.main.Save();
		}
	}
}
